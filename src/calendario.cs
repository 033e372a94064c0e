/*
 * Reads and writes calendar events for a student and builds the option lists used to sort and
 * filter them. The listar overloads all go through _query_, which resets the shared DB parameter
 * list and builds a query on TB_CALENDARIO; tb_calendario.Create or CreateList then turns the rows
 * into entities. Shared events are stored with ID_ALUNO 0, and the per-student overloads merge
 * those with the student's own. salvar picks one of two stored procedures depending on whether the
 * event already has an ID. listar_aula and listarFromSQL read diary rows from cdb_diario, and
 * listar_encontro reads meetings from a procedure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using fentera.entity;
using fentera.comum;

namespace fentera.negocio
{
    /// <summary>
    /// Every query and procedure call here uses the single DB parameter list, so each one starts
    /// with ParameterClear and then adds only its own parameters before running.
    /// </summary>
    public class calendario : BaseNegocio, interfaces.icalendario
    {
        /// <summary>
        /// Each value is both the ORDER BY text and the whitelist that ordenacaoPermitida checks
        /// against. It must stay "COLUMN direction" with one space, because _query_ splits it on
        /// that space into column and direction.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect ws = new WISESelect();

            ws.Add(new SelectValue() { text = "Data do evento (asc)", value = "DT_EVENTO asc" });
            ws.Add(new SelectValue() { text = "Data do evento (desc)", value = "DT_EVENTO desc" });
            ws.Add(new SelectValue() { text = "Situação (asc)", value = "ID_SITUACAO asc" });
            ws.Add(new SelectValue() { text = "Situação (desc)", value = "ID_SITUACAO desc" });

            return ws;
        }
        /// <summary>
        /// These values are the ID_SITUACAO codes that _query_ filters on when ID_SITUACAO is above
        /// zero.
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            WISESelect ws = new WISESelect();

            ws.Add(new SelectValue() { text = "ATIVO", value = "1" });
            ws.Add(new SelectValue() { text = "CANCELADO", value = "2" });

            return ws;
        }
        public WISESelect selectlistTipo()
        {
            WISESelect ws = new WISESelect();

            ws.Add(new SelectValue() { text = "CALENDÁRIO", value = "1" });

            return ws;
        }
        /// <summary>
        /// Only ID_CALENDARIO is set. Because of that, _query_ skips its ID_ALUNO=0 fallback and
        /// adds the ID_ALUNO parameter with its null value.
        /// </summary>
        public entity.tb_calendario listar(long ID)
        {
            return tb_calendario.Create(_query_(null, null, new entity.tb_calendario() { ID_CALENDARIO = ID }));
        }
        /// <summary>
        /// The paging figures come from two sources. With pag, they are read from the PRIMEIRO,
        /// ULTIMO, QUANTIDADE and TOTAL columns of the first row. Without pag, the whole result
        /// counts as one page, so 7 rows give primeiro 1 and ultimo, quantidade and total 7.
        /// </summary>
        public entity.WISELista<tb_calendario> listar(entity.WISEPaginacao pag = null, entity.WISEFiltro filtro = null, tb_calendario calendario = null)
        {
            entity.WISELista<tb_calendario> result = new entity.WISELista<tb_calendario>();

            DataTable dbl = _query_(pag, filtro, calendario);
            result.list = tb_calendario.CreateList(dbl);

            result.paginacao = new entity.WISEPaginacao();
            if (dbl.Rows.Count > 0)
            {
                if (pag != null)
                {
                    result.paginacao.primeiro = Convert.ToInt32(dbl.Rows[0]["PRIMEIRO"]);
                    result.paginacao.ultimo = Convert.ToInt32(dbl.Rows[0]["ULTIMO"]);
                    result.paginacao.quantidade = Convert.ToInt32(dbl.Rows[0]["QUANTIDADE"]);
                    result.paginacao.total = Convert.ToInt32(dbl.Rows[0]["TOTAL"]);
                }
                else
                {
                    result.paginacao.primeiro = 1;
                    result.paginacao.ultimo = dbl.Rows.Count;
                    result.paginacao.quantidade = result.paginacao.ultimo;
                    result.paginacao.total = result.paginacao.ultimo;
                }

                // Sort options are attached only when rows came back. On an empty result
                // listOrdenacao is left unset.
                result.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                // An empty result sets all four paging figures to zero, whether or not pag was
                // given.
                result.paginacao.quantidade = result.paginacao.total = result.paginacao.ultimo = result.paginacao.primeiro = 0;
            }

            return result;
        }
        /// <summary>
        /// These are events whose DH_ALT is on or after DT_REF. The first query (no entity) yields
        /// shared events with ID_ALUNO 0, and the second yields the student's own. Shared ones come
        /// first in the result.
        /// </summary>
        public List<tb_calendario> listar(long ID_ALUNO, DateTime DT_REF)
        {
            List<tb_calendario> pCAD = tb_calendario.CreateList(_query_(null, null, null, DT_REF));
            List<tb_calendario> pALU = tb_calendario.CreateList(_query_(null, null, new entity.tb_calendario() { ID_ALUNO = ID_ALUNO }, DT_REF));
            return pCAD.Concat(pALU).ToList();
        }
        public List<tb_calendario> listar(long ID_ALUNO, long MES, long ANO)
        {
            // The month end is the first of the next month minus one day, so MES 4 gives day 30. A
            // MES outside 1 to 12 makes the DateTime constructor throw.
            DateTime dtfim = new DateTime((int)ANO, (int)MES, 1);
            dtfim = dtfim.AddMonths(1).AddDays(-1);

            WISEFiltro f = new WISEFiltro();
            // Both bounds are dd/MM/yyyy strings, the form FormataDados.getDate reads back in
            // _query_, which then moves dt_fim to 23:59:59.
            f.dt_ini = string.Format("01/{0}/{1}", MES.ToString("D2"), ANO);
            f.dt_fim = string.Format("{0}/{1}/{2}", dtfim.Day.ToString("D2"), dtfim.Month.ToString("D2"), dtfim.Year);

            // The shared events of the month come first, then the student's own.
            List<tb_calendario> pCAD = tb_calendario.CreateList(_query_(null, f));
            List<tb_calendario> pALU = tb_calendario.CreateList(_query_(null, f, new entity.tb_calendario() { ID_ALUNO = ID_ALUNO }));
            return pCAD.Concat(pALU).ToList();
        }
        /// <summary>
        /// Returns diary rows as tb_calendario objects, with IDs generated from 1000 upward by
        /// _query_mysql.
        /// </summary>
        public List<tb_calendario> listarFromSQL(long ID_ALUNO, long MES, long ANO)
        {
            return _query_mysql(ID_ALUNO, MES, ANO);
        }
        /// <summary>
        /// A null ID_CALENDARIO means a new event and goes to _insert; any value goes to _update.
        /// The returned number is whatever ExecuteProcedure returns.
        /// </summary>
        public long salvar(tb_calendario calendario)
        {
            if (!calendario.ID_CALENDARIO.HasValue)
            {
                return _insert(calendario);
            }
            else
            {
                return _update(calendario);
            }
        }

        /// <summary>
        /// Every row gets event_tipo 3. SITUACAO may be null and then stays null. The other columns
        /// are converted directly: Convert.ToString turns a DBNull into an empty string, while a
        /// DBNull in ID_ENCONTRO, DIA, MES, ANO or DT_INICIAR makes the conversion throw.
        /// </summary>
        public List<CalendarEncontroAluno> listar_encontro(long ID_ALUNO, int MES, int ANO)
        {
            List<CalendarEncontroAluno> ret = new List<CalendarEncontroAluno>();

            DataTable dt = get_encontro_calendario(ID_ALUNO, MES, ANO);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow r in dt.Rows)
                {
                    CalendarEncontroAluno c = new CalendarEncontroAluno();
                    c.id_encontro = Convert.ToInt64(r["ID_ENCONTRO"]);
                    c.dia = Convert.ToInt32(r["DIA"]);
                    c.mes = Convert.ToInt32(r["MES"]);
                    c.ano = Convert.ToInt32(r["ANO"]);
                    c.ds_descr = Convert.ToString(r["DS_DESCR"]);
                    c.event_tipo = 3;
                    c.ds_titulo = Convert.ToString(r["DS_TITULO"]);
                    c.ds_juntar_url = Convert.ToString(r["JUNTAR_URL"]);
                    c.ds_professor_nome = Convert.ToString(r["DS_NOME"]);
                    c.invitar_situacao = (r["SITUACAO"] != DBNull.Value ? Convert.ToInt32(r["SITUACAO"]) : (int?)null);
                    c.dt_iniciar = Convert.ToDateTime(r["DT_INICIAR"]);

                    ret.Add(c);
                }
            }

            return ret;
        }

        /// <summary>
        /// Diary codes are mapped to calendar types: S to 3, A to 4, J to 5, N to 6, and anything
        /// else to 2. Every entry gets id 0, situacao 1 and event_tipo 1.
        /// </summary>
        public List<CalendarAluno> listar_aula(long ID_ALUNO, int MES, int ANO)
        {
            List<CalendarAluno> ret = new List<CalendarAluno>();

            DB.ParameterClear();
            string sq = "select data, situacao, descricao from cdb_diario where cgm=" + ID_ALUNO.ToString() + " AND MONTH(data)=" + MES.ToString() + " AND YEAR(data)=" + ANO.ToString() + " order by data";
            DataTable dbl = DB.ExecuteQuery(sq);

            foreach (DataRow r in dbl.Rows)
            {
                CalendarAluno c = new CalendarAluno();
                string dt = FormataDados.getDBDateString(r, "data");
                c.id = 0;
                switch (r["situacao"].ToString())
                {
                    case "S":
                        c.tipo = 3;
                        break;
                    case "A":
                        c.tipo = 4;
                        break;
                    case "J":
                        c.tipo = 5;
                        break;
                    case "N":
                        c.tipo = 6;
                        break;
                    default:
                        c.tipo = 2;
                        break;
                }
                c.id_aluno = ID_ALUNO;
                // The fixed offsets assume getDBDateString yields dd/MM/yyyy. For example,
                // "07/03/yyyy" gives dia 7 from positions 0-1, mes 3 from positions 3-4, and the
                // year from position 6 onward.
                c.dia = Convert.ToInt32(dt.Substring(0, 2));
                c.mes = Convert.ToInt32(dt.Substring(3, 2));
                c.ano = Convert.ToInt32(dt.Substring(6));
                c.descr = r["descricao"].ToString();
                c.situacao = 1;
                c.event_tipo = 1;
                ret.Add(c);
            }

            return ret;
        }

        #region _internal_actions_

        /// <summary>
        /// Runs the same diary query as listar_aula but fills tb_calendario, using the same
        /// code-to-type mapping in CD_TIPO.
        /// </summary>
        private List<entity.tb_calendario> _query_mysql(long CGM, long MES, long ANO)
        {
            DB.ParameterClear();
            string sq = "select data, situacao, descricao from cdb_diario where cgm=" + CGM.ToString() + " AND MONTH(data)=" + MES.ToString() + " AND YEAR(data)=" + ANO.ToString() + " order by data";
            DataTable dbl = DB.ExecuteQuery(sq);

            List<tb_calendario> lista = new List<tb_calendario>();

            // IDs are generated here rather than read from a table. Within one call they are
            // distinct and increasing, so three rows get 1000, 1001 and 1002.
            int objectid = 1000;
            foreach (DataRow r in dbl.Rows)
            {
                tb_calendario c = new tb_calendario();
                string dt = FormataDados.getDBDateString(r, "data");
                c.ID_CALENDARIO = objectid++;
                switch (r["situacao"].ToString())
                {
                    case "S":
                        c.CD_TIPO = 3;
                        break;
                    case "A":
                        c.CD_TIPO = 4;
                        break;
                    case "J":
                        c.CD_TIPO = 5;
                        break;
                    case "N":
                        c.CD_TIPO = 6;
                        break;
                    default:
                        c.CD_TIPO = 2;
                        break;
                }
                c.ID_ALUNO = CGM;
                c.NR_DIA = Convert.ToInt64(dt.Substring(0, 2));
                c.NR_MES = Convert.ToInt64(dt.Substring(3, 2));
                c.NR_ANO = Convert.ToInt64(dt.Substring(6));
                c.DS_EVENTO = r["descricao"].ToString();
                c.ID_SITUACAO = 1;
                lista.Add(c);
            }

            return lista;
        }

        /// <summary>
        /// Each filter is added right after the DB parameter that carries its value. Both lists
        /// grow in step, so they must be kept in pairs.
        /// </summary>
        private DataTable _query_(entity.WISEPaginacao pag, entity.WISEFiltro filtro, entity.tb_calendario calendario = null, DateTime? DT_REF = null)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("TB_CALENDARIO", "");
            query.Campo_Add("ID_CALENDARIO");
            query.Campo_Add("DT_EVENTO");
            query.Campo_Add("NR_DIA");
            query.Campo_Add("NR_MES");
            query.Campo_Add("NR_ANO");
            query.Campo_Add("DS_EVENTO");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("CD_TIPO");
            query.Campo_Add("ID_ALUNO");
            query.Campo_Add("DH_ALT");
            query.Campo_Add("ID_USU_ALT");

            // With an entity, the ID_CALENDARIO filter is added even when the ID is null.
            if (calendario != null)
            {
                DB.ParameterAdd("TB_CALENDARIO.ID_CALENDARIO", calendario.ID_CALENDARIO);
                query.filtroAdd("ID_CALENDARIO", ralvelin.com.conexao.dbquery.tipoFiltro.IgualA, "", true);

                // Situation and type filter only when they are positive. Zero or null means no
                // filter on that column.
                if (calendario.ID_SITUACAO != null && calendario.ID_SITUACAO > 0)
                {
                    DB.ParameterAdd("TB_CALENDARIO.ID_SITUACAO", calendario.ID_SITUACAO);
                    query.filtroAdd("ID_SITUACAO", ralvelin.com.conexao.dbquery.tipoFiltro.IgualA, "", true);
                }
                if (calendario.CD_TIPO != null && calendario.CD_TIPO > 0)
                {
                    DB.ParameterAdd("TB_CALENDARIO.CD_TIPO", calendario.CD_TIPO);
                    query.filtroAdd("CD_TIPO", ralvelin.com.conexao.dbquery.tipoFiltro.IgualA, "", true);
                }
                // With neither a student nor an event ID, the query falls back to shared events.
                // This writes 0 into the caller's object, so the entity comes back changed.
                if (calendario.ID_ALUNO == null && calendario.ID_CALENDARIO == null)
                {
                    calendario.ID_ALUNO = 0;
                }
                DB.ParameterAdd("TB_CALENDARIO.ID_ALUNO", calendario.ID_ALUNO);
                query.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.IgualA, "", true);

            }
            else
            {
                // Without an entity, only shared events (ID_ALUNO 0) are returned.
                DB.ParameterAdd("TB_CALENDARIO.ID_ALUNO", (int?)0);
                query.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.IgualA, "", true);
            }

            if (filtro != null)
            {
                DateTime? dt_ini = FormataDados.getDate(filtro.dt_ini);
                DateTime? dt_fim = FormataDados.getDate(filtro.dt_fim);

                // An open start becomes DateTime.MinValue and an open end DateTime.MaxValue. A
                // given end date is pushed to 23:59:59 so that events later in that last day still
                // fall inside the range.
                if (dt_ini != null || dt_fim != null)
                {
                    if (dt_ini == null) { dt_ini = DateTime.MinValue; }
                    if (dt_fim == null) { dt_fim = DateTime.MaxValue; }
                    else
                    {
                        dt_fim = ((DateTime)dt_fim).AddHours(23); dt_fim = ((DateTime)dt_fim).AddMinutes(59); dt_fim = ((DateTime)dt_fim).AddSeconds(59);
                    }

                    DB.ParameterAdd("TB_CALENDARIO.DT_EVENTO1", dt_ini);
                    DB.ParameterAdd("TB_CALENDARIO.DT_EVENTO2", dt_fim);
                    query.filtroAdd("DT_EVENTO", ralvelin.com.conexao.dbquery.tipoFiltro.Entre, "", true);
                }
            }

            // Keeps only rows changed on or after DT_REF.
            if (DT_REF != null)
            {
                DB.ParameterAdd("TB_CALENDARIO.DH_ALT", DT_REF);
                query.filtroAdd("DH_ALT", ralvelin.com.conexao.dbquery.tipoFiltro.MaiorOuIgualA, "", true);
            }

            // A requested order is used only if it matches a selectlistOrdenacao value, ignoring
            // case. Anything else, including empty or null, falls back to DT_EVENTO ascending.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && ordenacaoPermitida(filtro.ordenacao))
            {
                string[] orderby = filtro.ordenacao.Split(' ');
                query.Ordenacao_Add(orderby[0], orderby[1]);
            }
            else
            {
                query.Ordenacao_Add("TB_CALENDARIO.DT_EVENTO", "ASC");
            }
            // A negative primeiro is reset to 1 on the caller's own pag object, while 0 is kept as
            // is. The window end is primeiro plus 100, so primeiro 1 gives 101.
            if (pag != null)
            {
                query.paginacao = true;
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
        /// Compares against every sort value, ignoring case, and returns true on the first match.
        /// </summary>
        private bool ordenacaoPermitida(string ordenacao)
        {
            foreach (SelectValue sv in selectlistOrdenacao())
            {
                if (string.Equals(sv.value, ordenacao, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// DT_EVENTO_TEXT must be dd/MM/yyyy, since day, month and year are cut from fixed
        /// positions. For example, "15/08/yyyy" gives NR_DIA 15 and NR_MES 8. The derived fields
        /// and the upper-cased DS_EVENTO are written back into the caller's entity before being
        /// sent.
        /// </summary>
        private long _insert(entity.tb_calendario calendario)
        {
            string nomeFuncao = "PCK_POR_MOBILE.CALENDARIO_SALVAR_NOVO";

            calendario.DT_EVENTO = FormataDados.getDate(calendario.DT_EVENTO_TEXT);
            calendario.NR_DIA = Convert.ToInt32(calendario.DT_EVENTO_TEXT.Substring(0, 2));
            calendario.NR_MES = Convert.ToInt32(calendario.DT_EVENTO_TEXT.Substring(3, 2));
            calendario.NR_ANO = Convert.ToInt32(calendario.DT_EVENTO_TEXT.Substring(6));
            calendario.DS_EVENTO = calendario.DS_EVENTO.ToUpper();

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_DT_EVENTO", calendario.DT_EVENTO);
            DB.ParameterAdd("P_NR_DIA", calendario.NR_DIA);
            DB.ParameterAdd("P_NR_MES", calendario.NR_MES);
            DB.ParameterAdd("P_NR_ANO", calendario.NR_ANO);
            DB.ParameterAdd("P_DS_EVENTO", calendario.DS_EVENTO);
            DB.ParameterAdd("P_ID_SITUACAO", calendario.ID_SITUACAO);
            DB.ParameterAdd("P_CD_TIPO", calendario.CD_TIPO);
            DB.ParameterAdd("P_ID_ALUNO", calendario.ID_ALUNO);

            return ExecuteProcedure(nomeFuncao);
        }
        /// <summary>
        /// Only the ID, description, situation and type are sent. The event date and student are
        /// not passed to this procedure. DS_EVENTO is upper-cased in place, as in _insert.
        /// </summary>
        private long _update(entity.tb_calendario calendario)
        {
            string nomeFuncao = "PCK_POR_MOBILE.CALENDARIO_SALVAR";

            calendario.DS_EVENTO = calendario.DS_EVENTO.ToUpper();

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_CALENDARIO", calendario.ID_CALENDARIO);
            DB.ParameterAdd("P_DS_EVENTO", calendario.DS_EVENTO);
            DB.ParameterAdd("P_ID_SITUACAO", calendario.ID_SITUACAO);
            DB.ParameterAdd("P_CD_TIPO", calendario.CD_TIPO);

            return ExecuteProcedure(nomeFuncao);
        }

        /// <summary>
        /// The arguments are passed as nullable types under the parameter names id_aluno, mes and
        /// ano. The rows go to listar_encontro, which expects the ID_ENCONTRO, DIA, MES, ANO,
        /// DS_TITULO, JUNTAR_URL, DS_NOME, SITUACAO and DT_INICIAR columns.
        /// </summary>
        private DataTable get_encontro_calendario(long id_aluno, int mes, int ano)
        {
            try
            {
                string nomeFuncao = "PCK_POR_MOBILE.ENCONTROS_CALENDARIO";

                DB.ParameterClear();
                DB.ParameterAdd("id_aluno", (long?)id_aluno);
                DB.ParameterAdd("mes", (int?)mes);
                DB.ParameterAdd("ano", (int?)ano);

                return ExecuteProc(nomeFuncao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
