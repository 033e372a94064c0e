/*
 * Manages notifications: the records in TB_NOTIFICACAO, their per-student delivery rows in
 * TB_NOTIFICA_ALUNO, and push delivery through Firebase Cloud Messaging. Reads go through dbquery
 * builders or stored procedures on the shared DB object, and each one clears its parameters first.
 * enviar and enviar_porturma hand a notification, its recipients and a send time to procedures.
 * Later, enviar_nadata or sendNotification look up device tokens for unsent rows, push them with
 * _sendNotification, and mark rows through _set_enviado only after a push succeeds. lida and
 * listar_notificacao serve the student side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using ralvelin.com.conexao;
using fentera.comum;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    public class notificacao : BaseNegocio, inotificacao
    {
        /// <summary>
        /// Options for the situation picker, with ID_SITUACAO as the value and DS_SITUACAO as the
        /// text, sorted by the text.
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            return SelectValue.CreateList(_query_situacao(), "ID_SITUACAO", "DS_SITUACAO");
        }

        /// <summary>
        /// Each value is a column and a direction that _ordenacao_valida accepts, so any choice
        /// from this list is applied by _query_ instead of falling back to the default order.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect lista = new WISESelect();
            lista.Add(new SelectValue() { text = "ID (asc)", value = "ID_NOTIFICACAO asc" });
            lista.Add(new SelectValue() { text = "ID (desc)", value = "ID_NOTIFICACAO desc" });
            lista.Add(new SelectValue() { text = "Situação (asc)", value = "ID_SITUACAO asc" });
            lista.Add(new SelectValue() { text = "Situação (desc)", value = "ID_SITUACAO desc" });

            return lista;
        }

        /// <summary>
        /// Filters on the given ID by passing a tb_notificacao that carries only ID_NOTIFICACAO,
        /// with default sort and no paging.
        /// </summary>
        public tb_notificacao listar(long ID)
        {
            return tb_notificacao.Create(_query_(null, null, new tb_notificacao() { ID_NOTIFICACAO = ID }));
        }

        /// <summary>
        /// Uses the same counter rules as listing without a student. listOrdenacao is filled only
        /// when rows come back, so an empty result has no sort options attached.
        /// </summary>
        public WISELista<tb_notificacao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao notificacao = null)
        {
            WISELista<tb_notificacao> listauniversidade = new WISELista<tb_notificacao>();
            DataTable dt = _query_(pag, filtro, notificacao);
            listauniversidade.list = tb_notificacao.CreateList(dt);
            listauniversidade.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    listauniversidade.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    listauniversidade.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    listauniversidade.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    listauniversidade.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    listauniversidade.paginacao.primeiro = 1;
                    listauniversidade.paginacao.ultimo = dt.Rows.Count;
                    listauniversidade.paginacao.quantidade = listauniversidade.paginacao.ultimo;
                    listauniversidade.paginacao.total = listauniversidade.paginacao.ultimo;
                }
                listauniversidade.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                listauniversidade.paginacao.quantidade = listauniversidade.paginacao.total = listauniversidade.paginacao.ultimo = listauniversidade.paginacao.primeiro = 0;
            }


            return listauniversidade;
        }

        /// <summary>
        /// Passing ID_ALUNO makes _query_ join TB_NOTIFICA_ALUNO. The rows then carry that
        /// student's CD_NIVEL and FL_LIDO, limited to deliveries changed on or after DH_REF.
        /// </summary>
        public List<tb_notificacao> listar(long ID_ALUNO, DateTime DH_REF)
        {
            return tb_notificacao.CreateList(_query_(null, null, new tb_notificacao() { ID_ALUNO = ID_ALUNO },DH_REF));
        }

        /// <summary>
        /// A null ID_NOTIFICACAO selects the insert procedure; otherwise the existing record is
        /// updated.
        /// </summary>
        public long salvar(tb_notificacao notificacao)
        {
            if (!notificacao.ID_NOTIFICACAO.HasValue)
            {
                return _insert(notificacao);
            }
            return _update(notificacao);
        }

        public long lida(long ID_ALUNO, long ID_NOTIFICACAO)
        {
            return _set_lida(ID_ALUNO, ID_NOTIFICACAO);
        }

        /// <summary>
        /// The procedure's result is discarded, and 0 is always returned.
        /// </summary>
        public long enviar(long ID_NOTIFICACAO, string IDS_ALUNO, DateTime DH_ENVIO)
        {
            _enviar(ID_NOTIFICACAO, IDS_ALUNO, DH_ENVIO);
            return 0;
        }

        /// <summary>
        /// IDS_TURMA is a list of entries separated by ';', each made of parts separated by '_'.
        /// Only the third part of entries with exactly three parts is kept, each followed by ';'.
        /// For example, "a_b_12;c_d_34;x" becomes "12;34;". An empty string is still passed on.
        /// </summary>
        public long enviar_porturma(long ID_NOTIFICACAO, string IDS_TURMA, DateTime DH_ENVIO)
        {
            var ts = "";
            foreach (string t in IDS_TURMA.Split(';'))
            {
                string[] tinfo = t.Split('_');
                if (tinfo.Length == 3)
                {
                    ts += tinfo[2]+";";
                }
            }
            _enviar_porturma(ID_NOTIFICACAO, ts, DH_ENVIO);
            return 0;
        }

        


        /// <summary>
        /// Always returns 0, so callers do not learn how many pushes were sent or failed.
        /// </summary>
        public long enviar_nadata()
        {
            DB.ParameterClear();
            // Selects every delivery row whose FL_ENVIADO is null or 0 and whose DH_ENVIO is not
            // later than the database clock. Each row is joined to the student's device token and
            // to the notification's Portuguese title, and each row gets its own single-token push.
            string querySql = "SELECT A.ID_DISPOSITIVO, A.DS_FCM_TOKEN, B.ID_ALUNO, D.ID_NOTIFICACAO,D.DS_TITULO_PT \r\n"+
                "FROM TB_DISPOSITIVO A inner join TB_ALUNO B ON (A.ID_DISPOSITIVO = B.ID_DISPOSITIVO)\r\n"+
                "\tINNER JOIN TB_NOTIFICA_ALUNO C ON (C.ID_ALUNO = B.ID_ALUNO)\r\n"+
                "\tINNER JOIN TB_NOTIFICACAO D ON (D.ID_NOTIFICACAO = C.ID_NOTIFICACAO)\r\n" +
                "    WHERE ISNULL(FL_ENVIADO,0) = 0 AND DH_ENVIO <= GETDATE()";
            DataTable dt = DB.ExecuteQuery(querySql);
            // Each push is sent before its row is marked sent. A failed push is not marked, so the
            // next call sends it again.
            foreach(DataRow dr in dt.Rows)
            {
                if (_sendNotification(dr["DS_TITULO_PT"].ToString(), dr["DS_FCM_TOKEN"].ToString()))
                    _set_enviado(Convert.ToInt64(dr["ID_NOTIFICACAO"]), Convert.ToInt64(dr["ID_ALUNO"]));
            }
            return 0;
        }

        public bool sendOneMessage(long ID_ALUNO, string DS_MENSAGEM)
        {
            // An empty token means the student has no linked device. Nothing is sent, but the
            // result is still true. A failed push gives false.
            string token = _query_dispositivo(ID_ALUNO);
            // _query_dispositivo returns the first matching device token, or an empty string when
            // the student has no joined device row.
            if(token != "")
            {
                return _sendNotification(DS_MENSAGEM, token);
            }
            return true;
        }

        public bool sendNotification(long ID_NOTIFICACAO, string DS_MENSAGEM)
        {
            // Null means no unsent recipients. The notification is then marked sent, with student
            // 0 meaning the whole notification; a failed push leaves it unsent and gives false.
            string[] tokens = _query_dispositivos(ID_NOTIFICACAO);
            // All tokens go out together in one registration_ids request, so a single failed
            // request leaves every recipient of this notification unsent.
            if (tokens != null)
            {
                if (!_sendNotification(DS_MENSAGEM, "", tokens))
                    return false;
            }
            _set_enviado(ID_NOTIFICACAO);
            return true;
        }

        /// <summary>
        /// A single token is sent under "to". A token array is sent under "registration_ids", and
        /// the single token is then ignored. Exceptions are caught here and not passed to callers:
        /// the result is false when the push failed.
        /// </summary>
        protected bool _sendNotification(string texto, string token, string[] tokens=null)
        {
#pragma warning disable CS0168 // A variável "ow_ex" é declarada, mas nunca é usada
            try
            {
                string serverKey = "YOUR_FCM_SERVER_KEY";
                string senderId = "YOUR_FCM_SENDER_ID";
                string deviceId = token;
                WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
                tRequest.Method = "post";
                tRequest.ContentType = "application/json";

                // Both payload shapes carry the same fixed title and put texto both in the visible
                // body and under data.message; only the addressing field differs.
                JavaScriptSerializer oSerializer = new JavaScriptSerializer();
                string jParaSerializer;
                if (tokens == null)
                {
                    jParaSerializer = oSerializer.Serialize(new
                    {
                        to= deviceId,
                        priority= "high",
                        notification= new { title= "FenteRa Messenger", body= texto, sound= "default", badge=1 },
                        data= new { message = texto },
                        
                    });
                }
                else
                {
                    jParaSerializer = oSerializer.Serialize(new
                    {
                        registration_ids = tokens,
                        priority = "high",
                        notification = new { title = "FenteRa Messenger", body = texto, sound = "default", badge = 1 },
                        data = new { message = texto },

                    });
                }

                // ContentLength must be set before GetRequestStream opens the body. The count is
                // therefore taken from the UTF-8 bytes, which for accented text is larger than the
                // string length.
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(jParaSerializer);
                tRequest.Headers.Add(string.Format("Authorization: key={0}", serverKey));
                tRequest.Headers.Add(string.Format("Sender: id={0}", senderId));
                tRequest.ContentLength = byteArray.Length;

                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);

                    // GetResponse throws a WebException on a non-success HTTP status, and the
                    // catch turns that into false. A success response is read to its end, but its
                    // body is not inspected, so errors reported inside it still give true.
                    using (WebResponse tResponse = tRequest.GetResponse())
                    {
                        using (Stream dataStreamResponse = tResponse.GetResponseStream())
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                                
                            }
                        }
                    }
                }
                return true;
            }
            catch(Exception ow_ex)
            {
                return false;
            }
#pragma warning restore CS0168 // A variável "ow_ex" é declarada, mas nunca é usada

        }

        
        #region querys
        /// <summary>
        /// The situation table TB_NOTIFICACAO_SIT is always joined to supply DS_SITUACAO. When a
        /// notificacao is given, ID_NOTIFICACAO is always filtered by equality.
        /// </summary>
        private DataTable _query_(WISEPaginacao pag, WISEFiltro filtro, tb_notificacao notificacao = null, DateTime? DH_REF = null)
        {
            DB.ParameterClear();
            dbquery query = new dbquery();
            query.TabelaAdd("TB_NOTIFICACAO");
            query.Campo_Add("ID_NOTIFICACAO");
            query.Campo_Add("ID_SITUACAO");

            query.Campo_Add("DS_TITULO_PT");
            query.Campo_Add("DS_TEXTO_PT");
            
            query.Campo_Add("DS_TITULO_EN");
            query.Campo_Add("DS_TEXTO_EN");

            query.Campo_Add("FL_BOASVINDAS");

            query.Campo_Add("ID_USU_ALT");
            // When a student is given, the TB_NOTIFICA_ALUNO join supplies its own DH_ALT, so the
            // notification's DH_ALT is left out to keep a single column of that name.
            if (notificacao == null || !notificacao.ID_ALUNO.HasValue)
                query.Campo_Add("DH_ALT");

            if (notificacao != null)
            {
                DB.ParameterAdd("TB_NOTIFICACAO.ID_NOTIFICACAO", notificacao.ID_NOTIFICACAO);
                query.filtroAdd("ID_NOTIFICACAO", dbquery.tipoFiltro.igual);

                // Filters by situation only for positive values; null, 0 or less means any
                // situation.
                if (notificacao.ID_SITUACAO.HasValue && notificacao.ID_SITUACAO > 0)
                {
                    DB.ParameterAdd("TB_NOTIFICACAO.ID_SITUACAO", notificacao.ID_SITUACAO);
                    query.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.igual);
                }

                // refer_Add links TB_NOTIFICA_ALUNO to TB_NOTIFICACAO by ID_NOTIFICACAO. DH_REF is
                // compared only with the per-student DH_ALT, so it has no effect when no student
                // is given.
                if (notificacao.ID_ALUNO.HasValue)
                {
                    query.TabelaAdd("TB_NOTIFICA_ALUNO");
                    query.Campo_Add("ID_ALUNO");
                    query.Campo_Add("CD_NIVEL");
                    query.Campo_Add("FL_LIDO");
                    query.Campo_Add("DH_ALT");
                    query.refer_Add("ID_NOTIFICACAO", "ID_NOTIFICACAO", "TB_NOTIFICACAO");

                    DB.ParameterAdd("TB_NOTIFICA_ALUNO.ID_ALUNO", notificacao.ID_ALUNO);
                    query.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.igual);

                    if (DH_REF.HasValue)
                    {
                        DB.ParameterAdd("TB_NOTIFICA_ALUNO.DH_ALT", DH_REF);
                        query.filtroAdd("DH_ALT", dbquery.tipoFiltro.maiorouigual);
                    }
                           

                }
            }

            query.TabelaAdd("TB_NOTIFICACAO_SIT");
            query.Campo_Add("DS_SITUACAO");
            query.refer_Add("ID_SITUACAO", "ID_SITUACAO", "TB_NOTIFICACAO");


            // The same checked-sort rule as elsewhere applies; rejected or missing text sorts by
            // TB_NOTIFICACAO.ID_NOTIFICACAO descending.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao))
            {
                string[] ord = filtro.ordenacao.Split(' ');
                query.Ordenacao_Add(ord[0], ord[1]);
            }
            else
            {
                query.Ordenacao_Add("TB_NOTIFICACAO.ID_NOTIFICACAO", "desc");
            }

            if (pag != null)
            {
                query.paginacao = true;
                // Only negative starts become 1, and the caller's pag is modified. The end is the
                // start plus 100.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                query.paginacaoini = pag.primeiro;
                query.paginacaofim = pag.primeiro + 100;
            }

            return DB.ExecuteQuery(query);
        }

        /// <summary>
        /// Same format as the values built by selectlistOrdenacao: "ID_SITUACAO desc" passes, while
        /// "ID_SITUACAO" alone fails.
        /// </summary>
        private static bool _ordenacao_valida(string ordenacao)
        {
            string[] ord = ordenacao.Split(' ');
            return ord.Length == 2
                && Regex.IsMatch(ord[0], @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$")
                && (string.Equals(ord[1], "asc", StringComparison.OrdinalIgnoreCase) || string.Equals(ord[1], "desc", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Looks up a student's device through TB_ALUNO.ID_DISPOSITIVO. It returns an empty string,
        /// never null, when no row matches.
        /// </summary>
        private string _query_dispositivo(long ID_ALUNO)
        {
            DB.ParameterClear();
            dbquery query = new dbquery();
            query.TabelaAdd("TB_DISPOSITIVO");
            query.Campo_Add("ID_DISPOSITIVO");
            query.Campo_Add("DS_FCM_TOKEN");

            query.TabelaAdd("TB_ALUNO");
            query.Campo_Add("ID_ALUNO");
            query.refer_Add("ID_DISPOSITIVO", "ID_DISPOSITIVO", "TB_DISPOSITIVO");

            DB.ParameterAdd("TB_ALUNO.ID_ALUNO", ID_ALUNO);
            query.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.igual);

            DataTable dt = DB.ExecuteQuery(query);
            if(dt.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                // If several rows match, only the first one's token is used.
                return FormataDados.getDBString(dt.Rows[0], "DS_FCM_TOKEN");
            }
        }

        /// <summary>
        /// Returns the tokens of recipients whose FL_ENVIADO equals 0, one entry per row. It
        /// returns null rather than an empty array when there are none, which is the case
        /// sendNotification checks for.
        /// </summary>
        private string[] _query_dispositivos(long ID_NOTIFICACAO)
        {
           DB.ParameterClear();
            dbquery query = new dbquery();
            query.TabelaAdd("TB_DISPOSITIVO");
            query.Campo_Add("ID_DISPOSITIVO");
            query.Campo_Add("DS_FCM_TOKEN");

            query.TabelaAdd("TB_ALUNO");
            query.Campo_Add("ID_ALUNO");
            query.refer_Add("ID_DISPOSITIVO", "ID_DISPOSITIVO", "TB_DISPOSITIVO");

            query.TabelaAdd("TB_NOTIFICA_ALUNO");
            query.Campo_Add("ID_NOTIFICACAO");
            query.refer_Add("ID_ALUNO", "ID_ALUNO", "TB_ALUNO");

            DB.ParameterAdd("TB_NOTIFICA_ALUNO.ID_NOTIFICACAO", ID_NOTIFICACAO);
            query.filtroAdd("ID_NOTIFICACAO", dbquery.tipoFiltro.igual);

            DB.ParameterAdd("TB_NOTIFICA_ALUNO.FL_ENVIADO", 0);
            query.filtroAdd("FL_ENVIADO", dbquery.tipoFiltro.igual);

            DataTable dt = DB.ExecuteQuery(query);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                string[] ids = new string[dt.Rows.Count];
                for(int i=0;i<dt.Rows.Count;i++)
                {
                    ids[i] = FormataDados.getDBString(dt.Rows[i], "DS_FCM_TOKEN");
                }
                return ids;
            }
        }

        /// <summary>
        /// Situations sorted by description, as used by selectlistSituacao.
        /// </summary>
        private DataTable _query_situacao()
        {
            DB.ParameterClear();
            dbquery query = new dbquery();
            query.TabelaAdd("TB_NOTIFICACAO_SIT");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("DS_SITUACAO");
            query.Ordenacao_Add("DS_SITUACAO", "asc");

            return DB.ExecuteQuery(query);
        }

        /// <summary>
        /// The boolean FL_BOASVINDAS is sent as "S" or "N".
        /// </summary>
        private long _insert(tb_notificacao notificacao)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_SALVAR_NOVO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_DS_TITULO_PT", notificacao.DS_TITULO_PT);
            DB.ParameterAdd("P_DS_TEXTO_PT", notificacao.DS_TEXTO_PT);
            DB.ParameterAdd("P_DS_TITULO_EN", notificacao.DS_TITULO_EN);
            DB.ParameterAdd("P_DS_TEXTO_EN", notificacao.DS_TEXTO_EN);
            DB.ParameterAdd("P_FL_BOASVINDAS", notificacao.FL_BOASVINDAS? "S" : "N");

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// Same parameters as _insert, plus P_ID_NOTIFICACAO, which names the record to change.
        /// </summary>
        private long _update(tb_notificacao notificacao)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_SALVAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", notificacao.ID_NOTIFICACAO);
            DB.ParameterAdd("P_DS_TITULO_PT", notificacao.DS_TITULO_PT);
            DB.ParameterAdd("P_DS_TEXTO_PT", notificacao.DS_TEXTO_PT);
            DB.ParameterAdd("P_DS_TITULO_EN", notificacao.DS_TITULO_EN);
            DB.ParameterAdd("P_DS_TEXTO_EN", notificacao.DS_TEXTO_EN);
            DB.ParameterAdd("P_FL_BOASVINDAS", notificacao.FL_BOASVINDAS? "S" : "N");

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// IDS_ALUNO is forwarded exactly as received, together with the send time that
        /// enviar_nadata later compares with the database clock.
        /// </summary>
        private long _enviar(long ID_NOTIFICACAO, string IDS_ALUNO, DateTime DH_ENVIO)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_ENVIAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", ID_NOTIFICACAO);
            DB.ParameterAdd("P_IDS_ALUNO", IDS_ALUNO);
            DB.ParameterAdd("P_DH_ENVIO", DH_ENVIO);

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// Receives the list of ';'-terminated third parts built by enviar_porturma, not the
        /// caller's raw entries.
        /// </summary>
        private long _enviar_porturma(long ID_NOTIFICACAO, string IDS_TURMA, DateTime DH_ENVIO)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_ENVIAR_PORTURMA";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", ID_NOTIFICACAO);
            DB.ParameterAdd("P_IDS_TURMA", IDS_TURMA);
            DB.ParameterAdd("P_DH_ENVIO", DH_ENVIO);

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// ID_ALUNO defaults to 0, which sendNotification uses for the whole notification;
        /// enviar_nadata passes each student's own ID.
        /// </summary>
        private long _set_enviado(long ID_NOTIFICACAO, long ID_ALUNO=0)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_SETENVIADO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", ID_NOTIFICACAO);
            DB.ParameterAdd("P_ID_ALUNO", ID_ALUNO);

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// Marks one student's delivery of one notification as read.
        /// </summary>
        private long _set_lida(long ID_ALUNO, long ID_NOTIFICACAO)
        {
            string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_SETLIDA";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", ID_ALUNO);
            DB.ParameterAdd("P_ID_NOTIFICACAO", ID_NOTIFICACAO);

            return base.ExecuteProcedure(proc_name);
        }


        #endregion

        /// <summary>
        ///  Listar notificações do aluno
        /// </summary>
        /// <param name="id_aluno"></param>
        /// <param name="dt_ref"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public List<Notificacao> listar_notificacao(long id_aluno, DateTime dt_ref,int page)
        {
            // An empty list, not null, is returned when the procedure gives no rows.
            List<Notificacao> result = new List<Notificacao>();
#pragma warning disable CS0168 // A variável "e" é declarada, mas nunca é usada
            try
            {
                DataTable dt = get_notificacao_aluno(id_aluno, dt_ref, page);
                if (dt.Rows.Count > 0)
                {                    //montar as entidades
                    result = Notificacao.CreateList(dt);
                }                
            }
            catch(Exception e)
            {
                throw e;
            }
#pragma warning restore CS0168 // A variável "e" é declarada, mas nunca é usada
            return result;
        }


        /// <summary>
        ///  Bate na procedure e retorna os dados na tabela
        /// </summary>
        /// <param name="id_aluno"></param>
        /// <param name="dt_ref"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        private DataTable get_notificacao_aluno(long id_aluno, DateTime dt_ref, int page)
        {
            DataTable dt = new DataTable();
#pragma warning disable CS0168 // A variável "e" é declarada, mas nunca é usada
            try
            {
                string proc_name = "PCK_POR_MOBILE.NOTIFICACAO_LISTA";

                DB.ParameterClear();
                DB.ParameterAdd("id_aluno", id_aluno);
                DB.ParameterAdd("dt_ref", dt_ref);
                // Callers count pages from 1, but the procedure counts from 0, with 10 rows a
                // page: page 1 sends page_no 0, and page 3 sends page_no 2.
                DB.ParameterAdd("page_no", (page - 1));
                DB.ParameterAdd("page_size", 10);

                dt = base.ExecuteProc(proc_name);
            }
            catch (Exception e)
            {
                throw e;
            }
#pragma warning restore CS0168 // A variável "e" é declarada, mas nunca é usada
            return dt;
        }

    }
}
