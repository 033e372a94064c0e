/*
 * Manages user accounts: listing and searching users, saving them, and setting, changing,
 * resetting and mailing passwords. Reads go through _query_usuario, which builds a dbquery over
 * TB_SEG_USUARIO joined to its situation table. Writes call PCK_POR_ACESSO procedures through
 * BaseNegocio.ExecuteProcedure, each in its own transaction. The session supplies the domain used
 * when no filter is given and the passport id sent with every write, so setsessao must run before
 * those paths.
 */
using System;
using System.Data;
using ralvelin.com.conexao;
using ralvelin.com.plataforma.comum;
using fentera.comum;
using fentera.entity;
using fentera.models;

namespace fentera.negocio
{
    [Serializable]
    public class seg_usuario : BaseNegocio, fentera.interfaces.iseg_usuario
    {
        /// <summary>
        /// Password written by resetarsenha and quoted in the mail from enviarsenha; it is always
        /// written together with FL_TROCARSENHA set to true.
        /// </summary>
        const string SENHA_RESET = "1234";

        /// <summary>
        /// With no param the list covers the session's domain; option values are ID_USUARIO and
        /// texts are DS_NOME.
        /// </summary>
        public fentera.entity.WISESelect selectlist(fentera.entity.tb_seg_usuario param = null)
        {
            return fentera.entity.SelectValue.CreateList(_query_usuario(null, null, param), "ID_USUARIO", "DS_NOME");
        }

        public fentera.entity.WISESelect selectlistUsuarioSituacao()
        {
            return  fentera.entity.SelectValue.CreateList(_query_usuario_situacao(), "ID_SITUACAO", "DS_SITUACAO");
        }

        /// <summary>
        /// These six values also form the sort whitelist: _query_usuario accepts filtro.ordenacao
        /// only when it equals one of them exactly, then splits it on the space into column and
        /// direction.
        /// </summary>
        public fentera.entity.WISESelect selectlistOrdenacao()
        {
            fentera.entity.WISESelect retorno = new fentera.entity.WISESelect();
            retorno.Add(new fentera.entity.SelectValue() { value = "DS_NOME asc", text = "Nome (asc)" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DS_NOME desc", text = "Nome (desc)" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DS_SITUACAO asc", text = "Situação (asc)" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DS_SITUACAO desc", text = "Situação (desc)" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DH_ULT_ACESSO asc", text = "Último acesso (asc)" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DH_ULT_ACESSO desc", text = "Último acesso (desc)" });
            return retorno;
        }

        /// <summary>
        /// With pag, the paging figures are read from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL
        /// columns of the first row. Without pag they come from the row count: 7 rows give primeiro
        /// 1 and ultimo, quantidade and total 7. An empty result sets all four to 0.
        /// </summary>
        public WISELista<tb_seg_usuario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_seg_usuario param = null)
        {
            WISELista<tb_seg_usuario> retorno = new WISELista<tb_seg_usuario>();
            DataTable dt = _query_usuario(pag, filtro, param);
            retorno.list = tb_seg_usuario.CreateList(dt);
            retorno.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    retorno.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    retorno.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    retorno.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    retorno.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    retorno.paginacao.primeiro = 1;
                    retorno.paginacao.ultimo = dt.Rows.Count;
                    retorno.paginacao.quantidade = retorno.paginacao.ultimo;
                    retorno.paginacao.total = retorno.paginacao.ultimo;
                }

            }
            else
            {
                retorno.paginacao.quantidade = retorno.paginacao.total = retorno.paginacao.ultimo = retorno.paginacao.primeiro = 0;
            }

            // Attached to every result, whether or not rows were found.
            retorno.listOrdenacao = selectlistOrdenacao();
            return retorno;
        }

        /// <summary>
        /// Because ID_USUARIO is set, _query_usuario does not copy the session domain into
        /// ID_DOMINIO, which stays null.
        /// </summary>
        public tb_seg_usuario listar(long ID)
        {
            return tb_seg_usuario.Create(_query_usuario(null, null, new tb_seg_usuario() { ID_USUARIO = ID }));
        }

        /// <summary>
        /// An id means update. Otherwise the row is inserted and resetarsenha runs with the new id,
        /// so a new account ends up with SENHA_RESET and FL_TROCARSENHA true in place of the "1"
        /// the insert sent. The insert and the reset are separate transactions.
        /// </summary>
        public long salvar(tb_seg_usuario param)
        {
            if (param.ID_USUARIO.HasValue)
            {
                return _update_usuario(param);
            }
            else
            {
                long forid = _insert_usuario(param);
                resetarsenha(forid);
                return forid;
            }
        }

        /// <summary>
        /// The check uses a new seg_sessao with its own connection, in the current session's
        /// domain, with an empty IP and zero access and action codes. A null session ends the
        /// method with false before anything is written.
        /// </summary>
        public bool trocarsenha(long ID_USUARIO, string SENHA_ATUAL, string SENHA_NOVA)
        {
            string cd_login = retornaCodigoLoginUsuario(ID_USUARIO);
            // The current password must log in before the new one is saved.
            if (new seg_sessao().login(cd_login, SENHA_ATUAL, "", id_dominio, 0, 0) == null)
            {
                return false;
            }
            _update_usuario_senha(
                new tb_seg_usuario()
                {
                    ID_USUARIO = ID_USUARIO,
                    CD_LOGIN = cd_login,
                    DS_SENHA = SENHA_NOVA,
                    FL_TROCARSENHA = false
                }
            );
            return true;
        }

        /// <summary>
        /// Always returns true; a failure in the procedure surfaces as the exception rethrown by
        /// ExecuteProcedure, not as false.
        /// </summary>
        public bool resetarsenha(long ID_USUARIO)
        {
            _update_usuario_senha(
                new tb_seg_usuario()
                {
                    ID_USUARIO = ID_USUARIO,
                    CD_LOGIN = retornaCodigoLoginUsuario(ID_USUARIO),
                    DS_SENHA = SENHA_RESET,
                    FL_TROCARSENHA = true
                }
            );
            return true;
        }

        /// <summary>
        /// Looks up the address through listar(ID_USUARIO), resets the password and then sends the
        /// mail. The reset is committed before Send runs, so an exception from sending leaves the
        /// password already reset to SENHA_RESET.
        /// </summary>
        public bool enviarsenha(long ID_USUARIO, long tipoenvio)
        {
            System.Net.Mail.MailMessage mensagem = new System.Net.Mail.MailMessage() { Subject = "Nova senha", Body = "Sua nova senha: " + SENHA_RESET };
            mensagem.To.Add(listar(ID_USUARIO).DS_EMAIL);
            resetarsenha(ID_USUARIO);
            // The delivery method and pickup folder of system.net/mailSettings are set here too, as
            // Mono's SmtpClient reads only the network settings.
            System.Net.Configuration.SmtpSection smtp = (System.Net.Configuration.SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            new System.Net.Mail.SmtpClient() { DeliveryMethod = smtp.DeliveryMethod, PickupDirectoryLocation = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation }.Send(mensagem);
            return true;
        }

        /// <summary>
        /// Returns the login for the id, or an empty string when no row matches.
        /// </summary>
        string retornaCodigoLoginUsuario(long ID_USUARIO)
        {
            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("TB_SEG_USUARIO");
            db.Campo_Add("CD_LOGIN");

            DB.ParameterAdd("TB_SEG_USUARIO.ID_USUARIO", ID_USUARIO);
            db.filtroAdd("ID_USUARIO", dbquery.tipoFiltro.IgualParametrizado);
            DataTable dt = DB.ExecuteQuery(db);

            if(dt.Rows.Count == 0)
            { return ""; }
            return dt.Rows[0][0].ToString();
        }

        #region "database"
        /// <summary>
        /// Builds the user query in order on one dbquery and the shared DB parameter list: columns,
        /// filters, the situation join, ordering, then paging. Each filtroAdd is preceded by a
        /// parameter named after its table-qualified column.
        /// </summary>
        System.Data.DataTable _query_usuario(WISEPaginacao pag, WISEFiltro filtro, fentera.entity.tb_seg_usuario param)
        {
            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("TB_SEG_USUARIO");
            db.Campo_Add("ID_USUARIO");
            db.Campo_Add("ID_DOMINIO");
            db.Campo_Add("FL_ADMINISTRATOR");
            db.Campo_Add("DS_NOME");
            db.Campo_Add("CD_LOGIN");
            db.Campo_Add("CD_CPF");
            db.Campo_Add("ID_SITUACAO");
            db.Campo_Add("DS_EMAIL");
            db.Campo_Add("DS_TELEFONE");
            db.Campo_Add("DH_ULT_ACESSO");
            db.Campo_Add("ID_USU_ATU");
            db.Campo_Add("ID_PAR");
            db.Campo_Add("ID_CLIENTE");
            db.Campo_Add("ID_LOJA");
            db.Campo_Add("FL_COMERCIAL");
            db.Campo_Add("FL_EXCLUIDO");
            db.Campo_Add("FL_ATIVO");

            if (param == null)
            {
                DB.ParameterAdd("TB_SEG_USUARIO.ID_DOMINIO", id_dominio);
                db.filtroAdd("ID_DOMINIO", dbquery.tipoFiltro.IgualParametrizado);
            }
            else
            {
                #region "montagem e colunas da app jaldetor"
                // The session domain is copied in only when neither domain nor user id is set.
                // This writes into the caller's object, so the same param keeps that domain on
                // later calls.
                if (param.ID_DOMINIO == null && param.ID_USUARIO == null)
                {
                    param.ID_DOMINIO = id_dominio;
                }

                // These five equality filters are added whether or not their values are null; the
                // name, login, CPF, situation and commercial filters below are added only when
                // set.
                DB.ParameterAdd("TB_SEG_USUARIO.ID_DOMINIO", param.ID_DOMINIO);
                db.filtroAdd("ID_DOMINIO", dbquery.tipoFiltro.IgualParametrizado);

                DB.ParameterAdd("TB_SEG_USUARIO.ID_PAR", param.ID_PAR);
                db.filtroAdd("ID_PAR", dbquery.tipoFiltro.IgualParametrizado);

                DB.ParameterAdd("TB_SEG_USUARIO.ID_CLIENTE", param.ID_CLIENTE);
                db.filtroAdd("ID_CLIENTE", dbquery.tipoFiltro.IgualParametrizado);

                DB.ParameterAdd("TB_SEG_USUARIO.ID_LOJA", param.ID_LOJA);
                db.filtroAdd("ID_LOJA", dbquery.tipoFiltro.IgualParametrizado);

                DB.ParameterAdd("TB_SEG_USUARIO.ID_USUARIO", param.ID_USUARIO);
                db.filtroAdd("ID_USUARIO", dbquery.tipoFiltro.IgualParametrizado);

                if(param.DS_NOME != null)
                {
                    DB.ParameterAdd("TB_SEG_USUARIO.DS_NOME", param.DS_NOME);
                    // DS_NOME and CD_LOGIN use Like, while CD_CPF below needs an exact match.
                    db.filtroAdd("DS_NOME", dbquery.tipoFiltro.Like);
                }

                if(param.CD_LOGIN != null)
                {
                    DB.ParameterAdd("TB_SEG_USUARIO.CD_LOGIN", param.CD_LOGIN);
                    db.filtroAdd("CD_LOGIN", dbquery.tipoFiltro.Like);
                }                
                if (param.CD_CPF != null)
                {
                    DB.ParameterAdd("TB_SEG_USUARIO.CD_CPF", param.CD_CPF);
                    db.filtroAdd("CD_CPF", dbquery.tipoFiltro.IgualParametrizado);
                }                
                if (param.ID_SITUACAO != null)
                {
                    // A situation of 0 adds no filter, the same as null, so it selects every
                    // situation.
                    if(param.ID_SITUACAO != 0)
                    {
                        DB.ParameterAdd("TB_SEG_USUARIO.ID_SITUACAO", param.ID_SITUACAO);
                        db.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.IgualParametrizado);
                    }                   
                }
                // Only true filters on FL_COMERCIAL = "1"; false adds no filter and so does not
                // restrict the list to non-commercial users.
                if (param.FL_COMERCIAL == true)
                {   
                        DB.ParameterAdd("TB_SEG_USUARIO.FL_COMERCIAL", "1");
                        db.filtroAdd("FL_COMERCIAL", dbquery.tipoFiltro.IgualParametrizado);                 
                }
                #endregion
            }

            #region "referencia situacao"
            // Joins TB_SEG_USUARIO_SIT on ID_SITUACAO to bring in DS_SITUACAO, which the situation
            // sort options use.
            db.TabelaAdd("TB_SEG_USUARIO_SIT");
            db.Campo_Add("DS_SITUACAO");
            db.refer_Add("ID_SITUACAO", "ID_SITUACAO", "TB_SEG_USUARIO");
            #endregion

            #region "ordenacao"
            // Example: "DH_ULT_ACESSO desc" matches a whitelist entry and becomes column
            // DH_ULT_ACESSO with direction desc. "DS_NOME" on its own, or any unlisted text, falls
            // back to DS_NOME asc.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && selectlistOrdenacao().Exists(s => s.value == filtro.ordenacao))
            {
                string[] ordemparam = filtro.ordenacao.Split(' ');
                db.Ordenacao_Add(ordemparam[0], ordemparam[1]);
            }
            else { db.Ordenacao_Add("DS_NOME", "asc"); }
            #endregion

            #region "paginacao"
            if (pag != null)
            {
                db.paginacao = true;
                // A negative start becomes 1, while 0 is kept as given.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                db.paginacaoini = pag.primeiro;
                // The end is always start plus 100: primeiro 1 gives paginacaoini 1 and
                // paginacaofim 101, and primeiro 101 gives 101 and 201.
                db.paginacaofim = pag.primeiro + 100;
            }
            #endregion

            return DB.ExecuteQuery(db);
        }

        long _insert_usuario(tb_seg_usuario param)
        {
            string sqlexe = "PCK_POR_ACESSO.USUARIO_SALVAR_NOVO";
            // CD_CPF is derived from CD_CPF_TEXT through FormataDados.getCnpjCpf and stored back
            // on param before it is sent, overwriting any CD_CPF the caller set.
            param.CD_CPF = FormataDados.getCnpjCpf(param.CD_CPF_TEXT);

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_DOMINIO", id_dominio);
            DB.ParameterAdd("P_FL_ADMINISTRATOR", param.FL_ADMINISTRATOR ? "1" : "0");
            DB.ParameterAdd("P_DS_NOME", param.DS_NOME);
            DB.ParameterAdd("P_CD_LOGIN", param.CD_LOGIN);
            DB.ParameterAdd("P_CD_CPF", param.CD_CPF);
            DB.ParameterAdd("P_ID_SITUACAO", param.ID_SITUACAO);
            DB.ParameterAdd("P_DS_EMAIL", param.DS_EMAIL);
            DB.ParameterAdd("P_DS_TELEFONE", param.DS_TELEFONE);
            // The password sent here is "1"; through salvar, resetarsenha replaces it right after
            // the insert.
            DB.ParameterAdd("P_DS_SENHA", "1");
            DB.ParameterAdd("P_ID_PAR", param.ID_PAR);
            DB.ParameterAdd("P_ID_CLIENTE", param.ID_CLIENTE);
            DB.ParameterAdd("P_ID_LOJA", param.ID_LOJA);
            DB.ParameterAdd("P_FL_COMERCIAL", param.FL_COMERCIAL ? "1" : "0");

            // The procedure's result is returned as a long, which salvar uses as the new user id.
            return base.ExecuteProcedure(sqlexe);
        }

        long _update_usuario(tb_seg_usuario param)
        {
            // Unlike the insert, this procedure receives no CPF, domain, password, or partner,
            // client and shop ids.
            string sqlexe = "PCK_POR_ACESSO.USUARIO_SALVAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_USUARIO", param.ID_USUARIO);
            DB.ParameterAdd("P_FL_ADMINISTRATOR", param.FL_ADMINISTRATOR ? "1" : "0");
            DB.ParameterAdd("P_DS_NOME", param.DS_NOME);
            DB.ParameterAdd("P_CD_LOGIN", param.CD_LOGIN);
            DB.ParameterAdd("P_ID_SITUACAO", param.ID_SITUACAO);
            DB.ParameterAdd("P_DS_EMAIL", param.DS_EMAIL);
            DB.ParameterAdd("P_DS_TELEFONE", param.DS_TELEFONE);
            DB.ParameterAdd("P_FL_COMERCIAL", param.FL_COMERCIAL ? "1" : "0");

            return base.ExecuteProcedure(sqlexe);
        }

        /// <summary>
        /// The new password and the flag, sent as "1" or "0", are the only account values passed
        /// besides the ids.
        /// </summary>
        long _update_usuario_senha(tb_seg_usuario param)
        {
            string sqlexe = "PCK_POR_ACESSO.USUARIO_SALVAR_SENHA";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_USUARIO", param.ID_USUARIO);
            DB.ParameterAdd("P_DS_SENHA", param.DS_SENHA);
            DB.ParameterAdd("P_FL_TROCARSENHA", param.FL_TROCARSENHA ? "1" : "0");


            return base.ExecuteProcedure(sqlexe);
        }

        /// <summary>
        /// Lists every situation row with no filter, for selectlistUsuarioSituacao.
        /// </summary>
        System.Data.DataTable _query_usuario_situacao()
        {
            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("TB_SEG_USUARIO_SIT");
            db.Campo_Add("ID_SITUACAO");
            db.Campo_Add("DS_SITUACAO");
            return DB.ExecuteQuery(db);
        }
        #endregion
    }
}
