/*
 * Reads, lists and stores per-student notification messages. Every read goes through _query_,
 * which builds a dbquery over TB_NOTIFICA_MSG, joined to TB_NOTIFICACAO and TB_ALUNO, from an
 * optional probe object, reference date and page. The listar overloads wrap its DataTable as one
 * entity, a list, or a list with paging counters. salvar inserts through a stored procedure and
 * then pushes the text to the student when FL_USUARIO is 0. listar_message reads another
 * procedure's rows for one notification. Each database path calls DB.ParameterClear before its own
 * ParameterAdd calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    public class notifica_msg : BaseNegocio, inotifica_msg
    {
        /// <summary>
        /// Only ID_MENSAGEM is set on the probe, but _query_ still adds the ID_ALUNO equality
        /// filter with whatever value the probe carries, because it adds that filter for any
        /// non-null probe.
        /// </summary>
        public tb_notifica_msg listar(long ID)
        {
            return tb_notifica_msg.Create(_query_(null, null, new tb_notifica_msg { ID_MENSAGEM = ID }));
        }

        /// <summary>
        /// When a page is requested, the paging counters come from the PRIMEIRO, ULTIMO, QUANTIDADE
        /// and TOTAL columns of the first row, so the paged query must return those columns.
        /// Without a page, the counters are derived from the row count.
        /// </summary>
        public WISELista<tb_notifica_msg> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notifica_msg notifica_msg = null)
        {
            WISELista<tb_notifica_msg> list = new WISELista<tb_notifica_msg>();
            DataTable table = _query_(pag, filtro, notifica_msg);
            list.list = tb_notifica_msg.CreateList(table);
            list.paginacao = new WISEPaginacao();
            if (table.Rows.Count > 0)
            {
                if (pag != null)
                {
                    list.paginacao.primeiro = Convert.ToInt32(table.Rows[0]["PRIMEIRO"]);
                    list.paginacao.ultimo = Convert.ToInt32(table.Rows[0]["ULTIMO"]);
                    list.paginacao.quantidade = Convert.ToInt32(table.Rows[0]["QUANTIDADE"]);
                    list.paginacao.total = Convert.ToInt32(table.Rows[0]["TOTAL"]);
                }
                else
                {
                    list.paginacao.primeiro = 1;
                    // Example: an unpaged query returning 7 rows gives primeiro 1 and ultimo,
                    // quantidade and total all 7.
                    list.paginacao.ultimo = table.Rows.Count;
                    list.paginacao.quantidade = list.paginacao.ultimo;
                    list.paginacao.total = list.paginacao.ultimo;
                }
            }
            else
            {
                // An empty result sets all four counters to 0, whether or not a page was
                // requested.
                list.paginacao.quantidade = list.paginacao.total = list.paginacao.ultimo = list.paginacao.primeiro = 0;
            }
            return list;
        }

        /// <summary>
        /// Returns one student's messages whose DH_ALT passes the Maior filter against DH_REF,
        /// highest ID_MENSAGEM first.
        /// </summary>
        public List<tb_notifica_msg> listar(long ID_ALUNO, DateTime DH_REF)
        {
            return tb_notifica_msg.CreateList(_query_(null, null, new tb_notifica_msg { ID_ALUNO = ID_ALUNO }, DH_REF));
        }

        /// <summary>
        /// The insert runs first, so if the procedure throws, no push is sent. The value returned
        /// is what ExecuteProcedure gives back for the insert.
        /// </summary>
        public long salvar(tb_notifica_msg notifica_msg)
        {
            long retorno = _insert(notifica_msg);

            notificacao notify = new notificacao();
            // A push goes out only when FL_USUARIO is 0. In that case ID_ALUNO.Value throws
            // InvalidOperationException if ID_ALUNO is null.
            if (notifica_msg.FL_USUARIO == 0)
                notify.sendOneMessage(notifica_msg.ID_ALUNO.Value, notifica_msg.DS_MENSAGEM);

            return retorno;
        }

        /// <summary>
        /// Each filtroAdd is paired with a DB.ParameterAdd named TABLE.COLUMN for the same column,
        /// so the two calls must stay together and in the same order.
        /// </summary>
        private DataTable _query_(WISEPaginacao pag, WISEFiltro filtro, tb_notifica_msg notifica_msg = null, DateTime? DH_REF = null)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery qry = new ralvelin.com.conexao.dbquery();
            qry.TabelaAdd("TB_NOTIFICA_MSG");
            qry.Campo_Add("ID_MENSAGEM");
            qry.Campo_Add("DS_MENSAGEM");
            qry.Campo_Add("ID_NOTIFICACAO");
            qry.Campo_Add("ID_ALUNO");
            qry.Campo_Add("DS_MENSAGEM_EN");
            qry.Campo_Add("FL_USUARIO");
            qry.Campo_Add("ID_ACAO");
            qry.Campo_Add("DH_ALT");
            qry.Campo_Add("ID_USU_ALT");
            if (notifica_msg != null)
            {
                DB.ParameterAdd("TB_NOTIFICA_MSG.ID_MENSAGEM", notifica_msg.ID_MENSAGEM);
                qry.filtroAdd("ID_MENSAGEM", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                // These two filters apply only when set. FL_USUARIO 0 is a valid filter value,
                // while an ID_NOTIFICACAO of 0 is treated as absent.
                if (notifica_msg.ID_NOTIFICACAO != null && notifica_msg.ID_NOTIFICACAO > 0)
                {
                    DB.ParameterAdd("TB_NOTIFICA_MSG.ID_NOTIFICACAO", notifica_msg.ID_NOTIFICACAO);
                    qry.filtroAdd("ID_NOTIFICACAO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                }
                if (notifica_msg.FL_USUARIO != null && notifica_msg.FL_USUARIO >= 0)
                {
                    DB.ParameterAdd("TB_NOTIFICA_MSG.FL_USUARIO", notifica_msg.FL_USUARIO);
                    qry.filtroAdd("FL_USUARIO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                }
                DB.ParameterAdd("TB_NOTIFICA_MSG.ID_ALUNO", notifica_msg.ID_ALUNO);
                qry.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
            }
            if (DH_REF != null)
            {
                DB.ParameterAdd("TB_NOTIFICA_MSG.DH_ALT", DH_REF);
                qry.filtroAdd("DH_ALT", ralvelin.com.conexao.dbquery.tipoFiltro.Maior);
            }
            // The joins on ID_NOTIFICACAO and ID_ALUNO add the notification title and student name
            // to each row. The Like filter below follows the TB_ALUNO join, matching its
            // TB_ALUNO.DS_NOME parameter.
            qry.TabelaAdd("TB_NOTIFICACAO");
            qry.Campo_Add("DS_TITULO_PT");
            qry.refer_Add("ID_NOTIFICACAO", "ID_NOTIFICACAO", "TB_NOTIFICA_MSG");
            qry.TabelaAdd("TB_ALUNO");
            qry.Campo_Add("DS_NOME");
            qry.refer_Add("ID_ALUNO", "ID_ALUNO", "TB_NOTIFICA_MSG");

            if (notifica_msg != null && !string.IsNullOrWhiteSpace(notifica_msg.DS_NOME))
            {
                DB.ParameterAdd("TB_ALUNO.DS_NOME", notifica_msg.DS_NOME);
                qry.filtroAdd("DS_NOME", ralvelin.com.conexao.dbquery.tipoFiltro.Like);
            }

            qry.Ordenacao_Add("ID_MENSAGEM", "desc");
            if (pag != null)
            {
                qry.paginacao = true;
                // A negative start is reset to 1 on the caller's own pag object, while 0 is left
                // as is. The window runs from primeiro to primeiro + 100; for example, a start of
                // 21 gives 21 to 121.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                qry.paginacaoini = pag.primeiro;
                qry.paginacaofim = pag.primeiro + 100;
            }
            return DB.ExecuteQuery(qry);
        }

        private long _insert(tb_notifica_msg notifica_msg)
        {
            // The procedure receives id_passaporte and the message fields. No ID_MENSAGEM is
            // passed.
            string query = "PCK_POR_MOBILE.NOTIFICA_MSG_SALVAR_NOVO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", notifica_msg.ID_NOTIFICACAO);
            DB.ParameterAdd("P_ID_ALUNO", notifica_msg.ID_ALUNO);
            DB.ParameterAdd("P_DS_MENSAGEM", notifica_msg.DS_MENSAGEM);
            DB.ParameterAdd("P_DS_MENSAGEM_EN", notifica_msg.DS_MENSAGEM_EN);
            DB.ParameterAdd("P_FL_USUARIO", notifica_msg.FL_USUARIO);
            DB.ParameterAdd("P_ID_ACAO", notifica_msg.ID_ACAO);
            return ExecuteProcedure(query);
        }
        public List<NotificacaoMessage> listar_message(long id_notificacao, DateTime dt_ref)
        {
            try
            {
                List<NotificacaoMessage> list = new List<NotificacaoMessage>();
                DataTable table = get_notificacao_messages(id_notificacao, dt_ref);
                // With no rows, the fresh empty list is returned without calling CreateList.
                if (table.Rows.Count > 0)
                {
                    list = NotificacaoMessage.CreateList(table);
                }
                return list;


            }
            catch (Exception err)
            {
                throw err;
            }
        }
        private DataTable get_notificacao_messages(long id_notificacao, DateTime dt_ref)
        {
            try
            {
                // ExecuteProc is used here, rather than ExecuteProcedure as in _insert, and its
                // result comes back as a DataTable.
                string sql = "PCK_POR_MOBILE.NOTIFICACAO_MSG";
                DB.ParameterClear();
                DB.ParameterAdd("id_notificacao", id_notificacao);
                DB.ParameterAdd("dt_ref", dt_ref);
                return ExecuteProc(sql);
            }
            catch (Exception err)
            {

                throw err;
            }
        }
    }
}
