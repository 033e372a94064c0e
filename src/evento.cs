/*
 * Reads and writes school events and student enrolments: queries against TB_EVENTO and
 * TB_EVENTO_ALUNO are built with a dbquery builder and the resulting DataTables are mapped to
 * entities, while writes go through stored procedures in PCK_POR_MOBILE. Every private helper
 * first calls DB.ParameterClear and then registers one DB parameter beside each filter or
 * procedure argument it adds. Parameters left over from an earlier call are therefore discarded.
 * The public listar overloads, listarAlunos and listarEventosInscritos all funnel into _query_ or
 * _query_evento_aluno. salvar chooses between the insert and update procedures, and inscrever and
 * cancelar share one procedure that differs only in its status flag.
 */
using System;
using System.Collections.Generic;
using ralvelin.com.conexao;

namespace fentera.negocio
{
    public class evento : fentera.negocio.BaseNegocio, fentera.interfaces.ievento
    {
 
        #region "Select List"

        /// <summary>
        /// Status options for FL_SITUACAO. _query_ filters on status only when the value is above
        /// zero, so none of these three options is ever skipped.
        /// </summary>
        public fentera.entity.WISESelect selectlistSituacao()
        {
            fentera.entity.WISESelect select = new fentera.entity.WISESelect();
            select.Add(new fentera.entity.SelectValue() { text = "ATIVO", value = "1" });
            select.Add(new fentera.entity.SelectValue() { text = "INATIVO", value = "2" });
            select.Add(new fentera.entity.SelectValue() { text = "ENCERRADO", value = "3" });
            return select;
        }

        /// <summary>
        /// Each value is a column and a direction separated by one space. _query_ accepts a
        /// requested order only if it exactly equals one of these values, and it then splits that
        /// value on the space, so any new entry must keep that exact shape.
        /// </summary>
        public fentera.entity.WISESelect selectlistOrdenacao()
        {
            fentera.entity.WISESelect select = new fentera.entity.WISESelect();
            select.Add(new fentera.entity.SelectValue() { text = "Data (asc)", value = "DT_EVENTO asc" });
            select.Add(new fentera.entity.SelectValue() { text = "Data (desc)", value = "DT_EVENTO desc" });
            select.Add(new fentera.entity.SelectValue() { text = "Título (asc)", value = "DS_TITULO asc" });
            select.Add(new fentera.entity.SelectValue() { text = "Título (desc)", value = "DS_TITULO desc" });
            return select;
        }

        #endregion

        #region "INTERFACE"

        /// <summary>
        /// Only ID_EVENTO is set on the probe event, so _query_ adds the ID equality filter, while
        /// the empty title and status add no filter. Paging is not used.
        /// </summary>
        public entity.tb_evento listar(long ID)
        {
            return fentera.entity.tb_evento.Create(this._query_(null, null, evento: new entity.tb_evento()
            {
                ID_EVENTO = ID
            }));
        }

        /// <summary>
        /// The empty event still enters the evento != null branch of _query_, so its ID filter is
        /// registered alongside the DH_ATU filter built from DT_REF.
        /// </summary>
        public List<entity.tb_evento> listar(long ID_USUARIO, DateTime DT_REF)
        {
            return fentera.entity.tb_evento.CreateList(this._query_(null, null, evento: new entity.tb_evento(), DT_REF: DT_REF));
        }

        /// <summary>
        /// Fills the entity list and a paginacao summary. With pag, the counts come from the first
        /// row's PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL columns. Without pag, they come from the
        /// row count, so 7 rows give primeiro 1 and ultimo, quantidade and total all 7.
        /// </summary>
        public entity.WISELista<entity.tb_evento> listar(entity.WISEPaginacao pag = null, entity.WISEFiltro filtro = null, entity.tb_evento evento = null)
        {
            fentera.entity.WISELista<entity.tb_evento> wiselista = new fentera.entity.WISELista<fentera.entity.tb_evento>();

            System.Data.DataTable dt = this._query_(pag, filtro, evento);
            wiselista.list = fentera.entity.tb_evento.CreateList(dt);

            wiselista.paginacao = new entity.WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    wiselista.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    wiselista.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    wiselista.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    wiselista.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    wiselista.paginacao.primeiro = 1;
                    wiselista.paginacao.ultimo = dt.Rows.Count;
                    wiselista.paginacao.quantidade = wiselista.paginacao.ultimo;
                    wiselista.paginacao.total = wiselista.paginacao.ultimo;
                }
                // Sort options are attached only when rows exist; an empty result leaves
                // listOrdenacao unset and all counts at zero.
                wiselista.listOrdenacao = this.selectlistOrdenacao();
            }
            else
            {
                wiselista.paginacao.primeiro = wiselista.paginacao.ultimo = wiselista.paginacao.quantidade = wiselista.paginacao.total = 0;
            }

            return wiselista;
        }

        /// <summary>
        /// ID_ALUNO is passed as 0, so only the event filter applies, and the ID_EVENTO &gt; 0
        /// branch joins TB_ALUNO to add DS_NOME. The counts come from the row count, as in unpaged
        /// listar.
        /// </summary>
        public entity.WISELista<entity.tb_evento_aluno> listarAlunos(long ID_EVENTO)
        {
            fentera.entity.WISELista<entity.tb_evento_aluno> wiselista = new fentera.entity.WISELista<fentera.entity.tb_evento_aluno>();

            System.Data.DataTable dt = this._query_evento_aluno(ID_EVENTO, 0);
            wiselista.list = fentera.entity.tb_evento_aluno.CreateList(dt);

            wiselista.paginacao = new entity.WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                wiselista.paginacao.primeiro = 1;
                wiselista.paginacao.ultimo = dt.Rows.Count;
                wiselista.paginacao.quantidade = wiselista.paginacao.ultimo;
                wiselista.paginacao.total = wiselista.paginacao.ultimo;
            }
            else
            {
                wiselista.paginacao.primeiro = wiselista.paginacao.ultimo = wiselista.paginacao.quantidade = wiselista.paginacao.total = 0;
            }

            return wiselista;
        }

        /// <summary>
        /// A present ID_EVENTO routes to the update procedure, a missing one to the insert; either
        /// way the result of ExecuteProcedure is returned.
        /// </summary>
        public long salvar(entity.tb_evento evento)
        {

            if (evento.ID_EVENTO.HasValue)
            {
                return this._update(evento);
            }
            else
            {
                return this._insert(evento);
            }
        }

        /// <summary>
        /// ID_EVENTO 0 skips both the event filter and the TB_ALUNO join, so these rows carry no
        /// DS_NOME; DH_REF keeps only rows whose DH_ATU is later.
        /// </summary>
        public List<entity.tb_evento_aluno> listarEventosInscritos(long ID_ALUNO, DateTime DH_REF)
        {
            return fentera.entity.tb_evento_aluno.CreateList(this._query_evento_aluno(0, ID_ALUNO, DH_REF));
        }

        /// <summary>
        /// Enrolling passes status 1 to the shared procedure, and cancelar passes 2.
        /// </summary>
        public long inscrever(long ID_EVENTO, long ID_ALUNO)
        {
            return this._inscrever(ID_EVENTO, ID_ALUNO, 1);
        }

        public long cancelar(long ID_EVENTO, long ID_ALUNO)
        {
            return this._inscrever(ID_EVENTO, ID_ALUNO, 2);
        }

        #endregion

        #region "PRIVATE"

        /// <summary>
        /// The evento, DT_REF, filtro and pag arguments each add their own optional filters,
        /// ordering or paging to one query over TB_EVENTO.
        /// </summary>
        private System.Data.DataTable _query_(entity.WISEPaginacao pag, entity.WISEFiltro filtro, entity.tb_evento evento = null, DateTime? DT_REF = null)
        {
            DB.ParameterClear();
            dbquery q = new dbquery();

            q.TabelaAdd("TB_EVENTO");
            q.Campo_Add("ID_EVENTO");
            q.Campo_Add("DS_TITULO");
            q.Campo_Add("DS_EVENTO");
            q.Campo_Add("FL_SITUACAO");
            q.Campo_Add("NR_VAGAS");
            q.Campo_Add("NR_INSCRITOS");
            q.Campo_Add("DT_EVENTO");
            q.Campo_Add("HR_EVENTO");
            q.Campo_Add("DH_ATU");
            q.Campo_Add("ID_USU_ATU");
            q.Campo_Add("ID_NIVEL");

            if (evento != null)
            {
                // Unlike title and status, the ID filter is added for any non-null evento,
                // whatever ID_EVENTO holds.
                DB.ParameterAdd("TB_EVENTO.ID_EVENTO", evento.ID_EVENTO);
                q.filtroAdd("ID_EVENTO", dbquery.tipoFiltro.Equals);

                if (!String.IsNullOrWhiteSpace(evento.DS_TITULO))
                {
                    DB.ParameterAdd("TB_EVENTO.DS_TITULO", evento.DS_TITULO);
                    q.filtroAdd("DS_TITULO", dbquery.tipoFiltro.contains);
                }

                // A null or zero status means no status filter.
                if (evento.FL_SITUACAO.HasValue && evento.FL_SITUACAO > 0)
                {
                    DB.ParameterAdd("TB_EVENTO.FL_SITUACAO", evento.FL_SITUACAO);
                    q.filtroAdd("FL_SITUACAO", dbquery.tipoFiltro.Equals);
                }
            }

            if (DT_REF.HasValue)
            {
                DB.ParameterAdd("TB_EVENTO.DH_ATU", DT_REF);
                q.filtroAdd("DH_ATU", dbquery.tipoFiltro.largerthan);
            }

            if (filtro != null)
            {
                DateTime? dt_ini = fentera.comum.FormataDados.getDate(filtro.dt_ini);
                DateTime? dt_fim = fentera.comum.FormataDados.getDate(filtro.dt_fim);
                // A missing bound opens the range to DateTime.MinValue or MaxValue. A given end
                // date at midnight becomes 23:59:59 of that same day, so the whole last day falls
                // inside the between filter.
                if ((dt_ini != null) || (dt_fim != null))
                {
                    if (dt_ini == null)
                        dt_ini = DateTime.MinValue;

                    if (dt_fim == null)
                        dt_fim = DateTime.MaxValue;
                    else
                        dt_fim = dt_fim.Value.AddHours(23).AddMinutes(59).AddSeconds(59);

                    DB.ParameterAdd("TB_EVENTO.DT_EVENTO1", dt_ini);
                    DB.ParameterAdd("TB_EVENTO.DT_EVENTO2", dt_fim);
                    q.filtroAdd("DT_EVENTO", dbquery.tipoFiltro.between);
                }
            }

            // The requested order is used only when it matches a selectlistOrdenacao value, which
            // keeps arbitrary text out of the order clause. Otherwise events sort newest first.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && this.selectlistOrdenacao().Exists(s => s.value == filtro.ordenacao))
            {
                String[] ordenacao = filtro.ordenacao.Split(' ');
                q.Ordenacao_Add(ordenacao[0], ordenacao[1]);
            }
            else
            {
                q.Ordenacao_Add("TB_EVENTO.DT_EVENTO", "desc");
            }

            if (pag != null)
            {
                q.paginacao = true;
                // Only negative starts are reset to 1, and zero is kept. The reset also changes
                // the caller's pag object.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                q.paginacaoini = pag.primeiro;
                // The window spans 100 past its start: primeiro 1 gives paginacaoini 1 and
                // paginacaofim 101.
                q.paginacaofim = pag.primeiro + 100;
            }

            return DB.ExecuteQuery(q);
        }

        /// <summary>
        /// An ID_EVENTO or ID_ALUNO of 0 and a null DH_REF each mean that filter is left out, so
        /// all three are optional.
        /// </summary>
        private System.Data.DataTable _query_evento_aluno(long ID_EVENTO, long ID_ALUNO, DateTime? DH_REF = null)
        {
            DB.ParameterClear();
            dbquery q = new dbquery();

            q.TabelaAdd("TB_EVENTO_ALUNO");
            q.Campo_Add("ID_EVENTO");
            q.Campo_Add("ID_ALUNO");
            q.Campo_Add("FL_SITUACAO");
            q.Campo_Add("DH_ATU");
            q.Campo_Add("ID_USU_ATU");

            if (DH_REF.HasValue)
            {
                DB.ParameterAdd("TB_EVENTO_ALUNO.DH_ATU", DH_REF);
                q.filtroAdd("DH_ATU", dbquery.tipoFiltro.largerthan);
            }

            if (ID_EVENTO > 0)
            {
                DB.ParameterAdd("TB_EVENTO_ALUNO.ID_EVENTO", ID_EVENTO);
                q.filtroAdd("ID_EVENTO", dbquery.tipoFiltro.Equals);

                // Joins TB_ALUNO to TB_EVENTO_ALUNO on ID_ALUNO, but only for per-event lists, to
                // expose the student's DS_NOME.
                q.TabelaAdd("TB_ALUNO");
                q.Campo_Add("DS_NOME");
                q.refer_Add("ID_ALUNO", "ID_ALUNO", "TB_EVENTO_ALUNO");
            }

            if (ID_ALUNO > 0)
            {
                DB.ParameterAdd("TB_EVENTO_ALUNO.ID_ALUNO", ID_ALUNO);
                q.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.Equals);
            }

            return DB.ExecuteQuery(q);
        }

        private long _insert(entity.tb_evento evento)
        {
            string stored = "PCK_POR_MOBILE.EVENTO_SALVAR_NOVO";

            // DT_EVENTO is always recomputed from DT_EVENTO_TEXT, so any value already set on
            // DT_EVENTO is overwritten before it is sent.
            evento.DT_EVENTO = fentera.comum.FormataDados.getDate(evento.DT_EVENTO_TEXT);

            DB.ParameterClear();
            // The passport ID from the base class goes with every write procedure in this class.
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_NIVEL", evento.ID_NIVEL);
            DB.ParameterAdd("P_DS_TITULO", evento.DS_TITULO);
            DB.ParameterAdd("P_DS_EVENTO", evento.DS_EVENTO);
            DB.ParameterAdd("P_FL_SITUACAO", evento.FL_SITUACAO);
            DB.ParameterAdd("P_NR_VAGAS", evento.NR_VAGAS);
            DB.ParameterAdd("P_DT_EVENTO", evento.DT_EVENTO);
            DB.ParameterAdd("P_HR_EVENTO", evento.HR_EVENTO);

            return this.ExecuteProcedure(stored);
        }

        private long _update(entity.tb_evento evento)
        {
            string stored = "PCK_POR_MOBILE.EVENTO_SALVAR";

            // Mirrors _insert, with the same date recomputation, but also sends P_ID_EVENTO to
            // name the row.
            evento.DT_EVENTO = fentera.comum.FormataDados.getDate(evento.DT_EVENTO_TEXT);

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_EVENTO", evento.ID_EVENTO);
            DB.ParameterAdd("P_ID_NIVEL", evento.ID_NIVEL);
            DB.ParameterAdd("P_DS_TITULO", evento.DS_TITULO);
            DB.ParameterAdd("P_DS_EVENTO", evento.DS_EVENTO);
            DB.ParameterAdd("P_FL_SITUACAO", evento.FL_SITUACAO);
            DB.ParameterAdd("P_NR_VAGAS", evento.NR_VAGAS);
            DB.ParameterAdd("P_DT_EVENTO", evento.DT_EVENTO);
            DB.ParameterAdd("P_HR_EVENTO", evento.HR_EVENTO);

            return this.ExecuteProcedure(stored);
        }

        /// <summary>
        /// FL_SITUACAO picks the action, 1 to enrol and 2 to cancel; the procedure's long result is
        /// returned unchanged.
        /// </summary>
        private long _inscrever(long ID_EVENTO, long ID_ALUNO, long FL_SITUACAO)
        {
            string stored = "PCK_POR_MOBILE.EVENTO_INSCREVER_ALUNO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_EVENTO", ID_EVENTO);
            DB.ParameterAdd("P_ID_ALUNO", ID_ALUNO);
            DB.ParameterAdd("P_FL_SITUACAO", FL_SITUACAO);

            return this.ExecuteProcedure(stored);
        }

        #endregion


        /// <summary>
        /// Returns the raw DataTable from the EVENTS procedure without mapping it to entities.
        /// </summary>
        public System.Data.DataTable listar_events(int alunoId,DateTime dtRef)
        {
            return _query_list(alunoId, dtRef);
        }

        /// <summary>
        /// Unlike the other helpers, this one uses ExecuteProc and parameter names without the P_
        /// prefix. dtRef is nullable here, but listar_events always supplies a value.
        /// </summary>
        private System.Data.DataTable _query_list(int alunoId, DateTime? dtRef = null)
        {
            var stored = "PCK_POR_MOBILE.EVENTS";

            DB.ParameterClear();
            DB.ParameterAdd("id_aluno", alunoId);
            DB.ParameterAdd("dt_atu", dtRef);
        
            return this.ExecuteProc(stored);
        }
    }
}
