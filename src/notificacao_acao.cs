/*
 * Manages the response actions attached to a notification: fixed option lists for the type and
 * icon pickers, reads through one query builder, and saving by insert or update. _query_ filters
 * TB_NOTIFICACAO_ACAO either by a probe object or, when a student id is given, by joining through
 * TB_NOTIFICACAO to TB_NOTIFICA_ALUNO. Results are ordered by CD_NIVEL, then ID_POSICAO. salvar
 * picks the insert or update procedure depending on whether ID_ACAO has a value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    public class notificacao_acao : BaseNegocio, inotificacao_acao
    {
        /// <summary>
        /// Builds a new WISESelect on each call, so a caller can modify the returned list without
        /// affecting later calls.
        /// </summary>
        public WISESelect selectlistTipoAcao()
        {
            WISESelect select = new WISESelect();
            select.Add(new SelectValue { text = "Resposta direta", value = "1" });
            select.Add(new SelectValue { text = "Texto livre", value = "2" });
            return select;
        }

        public WISESelect selectlistIcone()
        {
            WISESelect select = new WISESelect();
            // The first option's value is string.Empty, while the other two carry icon names.
            select.Add(new SelectValue { text = "Sem icone", value = string.Empty });
            select.Add(new SelectValue { text = "Done", value = "ios-done-all" });
            select.Add(new SelectValue { text = "Chat", value = "chatboxes" });
            return select;
        }

        /// <summary>
        /// The probe sets only ID_ACAO, but _query_ also adds an ID_NOTIFICACAO equality filter
        /// with the probe's value, because it adds both for any non-null probe.
        /// </summary>
        public tb_notificacao_acao listar(long ID)
        {
            return tb_notificacao_acao.Create(_query_(null, null, new tb_notificacao_acao { ID_ACAO = ID }));
        }

        /// <summary>
        /// Paged results take the counters from the first row's PRIMEIRO, ULTIMO, QUANTIDADE and
        /// TOTAL columns. Unpaged results run from 1 to the row count, and an empty result zeroes
        /// all four.
        /// </summary>
        public WISELista<tb_notificacao_acao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao_acao notificacao_acao = null)
        {
            WISELista<tb_notificacao_acao> list = new WISELista<tb_notificacao_acao>();
            DataTable table = _query_(pag, filtro, notificacao_acao);
            list.list = tb_notificacao_acao.CreateList(table);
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
                    // Example: 4 unpaged rows give primeiro 1 and ultimo, quantidade and total all
                    // 4.
                    list.paginacao.ultimo = table.Rows.Count;
                    list.paginacao.quantidade = list.paginacao.ultimo;
                    list.paginacao.total = list.paginacao.ultimo;
                }
            }
            else
            {
                list.paginacao.quantidade = list.paginacao.total = list.paginacao.ultimo = list.paginacao.primeiro = 0;
            }
            return list;
        }

        /// <summary>
        /// No probe is passed, so only the student path in _query_ applies, and DH_REF compares
        /// against the student link's DH_ALT, not the action's. An ID_ALUNO of 0 skips that path,
        /// so DH_REF is ignored and every action is returned.
        /// </summary>
        public List<tb_notificacao_acao> listar(long ID_ALUNO, DateTime DH_REF)
        {
            return tb_notificacao_acao.CreateList(_query_(null, null, null, ID_ALUNO, DH_REF));
        }

        /// <summary>
        /// A null ID_ACAO means a new row. Any value, including 0, goes to the update procedure.
        /// </summary>
        public long salvar(tb_notificacao_acao notificacao_acao)
        {
            if (!notificacao_acao.ID_ACAO.HasValue)
                return _insert(notificacao_acao);
            else
                return _update(notificacao_acao);
        }

        /// <summary>
        /// ID_ALUNO defaults to 0, which means no student restriction. Filters are added as
        /// ParameterAdd and filtroAdd pairs whose parameters are named TABLE.COLUMN.
        /// </summary>
        private DataTable _query_(WISEPaginacao pag, WISEFiltro filtro, tb_notificacao_acao notificacao_acao = null, long ID_ALUNO = 0, DateTime? DH_REF = null)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery qry = new ralvelin.com.conexao.dbquery();
            qry.TabelaAdd("TB_NOTIFICACAO_ACAO");
            qry.Campo_Add("ID_ACAO");
            qry.Campo_Add("ID_NOTIFICACAO");
            qry.Campo_Add("CD_NIVEL");
            qry.Campo_Add("CD_PRX_NIVEL");
            qry.Campo_Add("DS_TEXTO_PT");
            qry.Campo_Add("DS_TEXTO_EN");
            qry.Campo_Add("ID_TIPO");
            qry.Campo_Add("DS_ICON");
            qry.Campo_Add("ID_POSICAO");
            qry.Campo_Add("DH_ALT");
            qry.Campo_Add("ID_USU_ALT");
            if (notificacao_acao != null)
            {
                DB.ParameterAdd("TB_NOTIFICACAO_ACAO.ID_ACAO", notificacao_acao.ID_ACAO);
                qry.filtroAdd("ID_ACAO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                DB.ParameterAdd("TB_NOTIFICACAO_ACAO.ID_NOTIFICACAO", notificacao_acao.ID_NOTIFICACAO);
                qry.filtroAdd("ID_NOTIFICACAO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                // CD_NIVEL is filtered only when it holds non-whitespace text.
                if (!string.IsNullOrWhiteSpace(notificacao_acao.CD_NIVEL))
                {
                    DB.ParameterAdd("TB_NOTIFICACAO_ACAO.CD_NIVEL", notificacao_acao.CD_NIVEL);
                    qry.filtroAdd("CD_NIVEL", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                }
            }
            if (ID_ALUNO != 0)
            {
                // TB_NOTIFICA_ALUNO is reached through TB_NOTIFICACAO rather than directly from
                // the action table. The student and date filters come after it, matching their
                // TB_NOTIFICA_ALUNO parameter names.
                qry.TabelaAdd("TB_NOTIFICACAO");
                qry.refer_Add("ID_NOTIFICACAO", "ID_NOTIFICACAO", "TB_NOTIFICACAO_ACAO");
                qry.TabelaAdd("TB_NOTIFICA_ALUNO");
                qry.refer_Add("ID_NOTIFICACAO", "ID_NOTIFICACAO", "TB_NOTIFICACAO");
                DB.ParameterAdd("TB_NOTIFICA_ALUNO.ID_ALUNO", ID_ALUNO);
                qry.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.Equal);
                if (DH_REF != null)
                {
                    DB.ParameterAdd("TB_NOTIFICA_ALUNO.DH_ALT", DH_REF);
                    qry.filtroAdd("DH_ALT", ralvelin.com.conexao.dbquery.tipoFiltro.Maior);
                }
            }
            qry.Ordenacao_Add("TB_NOTIFICACAO_ACAO.CD_NIVEL", "asc");
            qry.Ordenacao_Add("TB_NOTIFICACAO_ACAO.ID_POSICAO", "asc");
            if (pag != null)
            {
                qry.paginacao = true;
                // This is the same window as the message lister: a negative start is reset to 1 on
                // the caller's pag, and the window ends at start + 100. For example, a start of 1
                // gives 1 to 101.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                qry.paginacaoini = pag.primeiro;
                qry.paginacaofim = pag.primeiro + 100;
            }
            return DB.ExecuteQuery(qry);
        }

        private long _insert(tb_notificacao_acao notificacao_acao)
        {
            // The insert passes ID_NOTIFICACAO but no ID_ACAO. The returned long is what salvar
            // hands back.
            string query = "PCK_POR_MOBILE.NOTIFICACAO_ACAO_SALVAR_NOVO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NOTIFICACAO", notificacao_acao.ID_NOTIFICACAO);
            DB.ParameterAdd("P_CD_NIVEL", notificacao_acao.CD_NIVEL);
            DB.ParameterAdd("P_DS_TEXTO_PT", notificacao_acao.DS_TEXTO_PT);
            DB.ParameterAdd("P_DS_TEXTO_EN", notificacao_acao.DS_TEXTO_EN);
            DB.ParameterAdd("P_ID_TIPO", notificacao_acao.ID_TIPO);
            DB.ParameterAdd("P_DS_ICON", notificacao_acao.DS_ICON);
            DB.ParameterAdd("P_CD_PRX_NIVEL", notificacao_acao.CD_PRX_NIVEL);
            DB.ParameterAdd("P_ID_POSICAO", notificacao_acao.ID_POSICAO);
            return ExecuteProcedure(query);
        }

        private long _update(tb_notificacao_acao notificacao_acao)
        {
            // The update identifies the row by ID_ACAO and sends no ID_NOTIFICACAO, so an action's
            // notification cannot be changed through this path.
            string query = "PCK_POR_MOBILE.NOTIFICACAO_ACAO_SALVAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ACAO", notificacao_acao.ID_ACAO);
            DB.ParameterAdd("P_CD_NIVEL", notificacao_acao.CD_NIVEL);
            DB.ParameterAdd("P_DS_TEXTO_PT", notificacao_acao.DS_TEXTO_PT);
            DB.ParameterAdd("P_DS_TEXTO_EN", notificacao_acao.DS_TEXTO_EN);
            DB.ParameterAdd("P_ID_TIPO", notificacao_acao.ID_TIPO);
            DB.ParameterAdd("P_DS_ICON", notificacao_acao.DS_ICON);
            DB.ParameterAdd("P_CD_PRX_NIVEL", notificacao_acao.CD_PRX_NIVEL);
            DB.ParameterAdd("P_ID_POSICAO", notificacao_acao.ID_POSICAO);
            return ExecuteProcedure(query);
        }
    }
}
