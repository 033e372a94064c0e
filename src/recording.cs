/*
 * Builds and runs the reads and stored-procedure writes for recordings and their levels, returning
 * single entities, WISELista results and select lists. Reads go through _query_recording or
 * _query_recording_nivel. Each one clears the shared DB parameters and then pairs every
 * DB.ParameterAdd with a matching dbquery filter, so the clear has to come first. Saving chooses
 * insert or update by whether the recording has an ID. Either path passes the result of
 * ExecuteProcedure back unchanged. The sort options offered to callers are the same values
 * _ordenacao_valida accepts.
 */
using System;
using fentera.entity;
using fentera.negocio;
using fentera.interfaces;
using System.Data;
using ralvelin.com.conexao;
using fentera.entity.inputs;

namespace fentera.negocio
{
    public class recording : BaseNegocio, irecording
    {

        /// <summary>
        /// Each value is a "column direction" string that _query_recording splits on the space and
        /// checks with _ordenacao_valida. A new option needs a matching entry there, or it silently
        /// falls back to sorting by title ascending.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect w = new WISESelect();

            w.Add(new SelectValue() { text = "NÍvel (asc)", value = "DS_NIVEL asc" });
            w.Add(new SelectValue() { text = "Nível (desc)", value = "DS_NIVEL desc" });
            w.Add(new SelectValue() { text = "Título (asc)", value = "DS_TITULO asc" });
            w.Add(new SelectValue() { text = "Título (desc)", value = "DS_TITULO desc" });

            return w;
        }


        /// <summary>
        /// Runs an unpaged, default-sorted query restricted to this ID and reads the resulting
        /// table into one entity.
        /// </summary>
        public tb_recording listar(long ID)
        {
            return tb_recording.Create(_query_recording(null, null, new tb_recording() { ID_MEMO_RECORDING = ID } ));
        }

        public WISELista<fentera.entity.tb_recording> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_recording recording = null)
        {
            WISELista<fentera.entity.tb_recording> w = new WISELista<fentera.entity.tb_recording>();

            DataTable c = _query_recording(pag, filtro, recording);

            w.list = tb_recording.CreateList(c);
            w.paginacao = new WISEPaginacao();

            if (c.Rows.Count > 0)
            {
                // With paging, the counters come from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL
                // columns of the first row. Without paging they describe the whole result, so
                // seven rows give primeiro 1 and ultimo, quantidade and total 7.
                if (pag != null)
                {
                    w.paginacao.primeiro = Convert.ToInt32(c.Rows[0]["PRIMEIRO"]);
                    w.paginacao.ultimo = Convert.ToInt32(c.Rows[0]["ULTIMO"]);
                    w.paginacao.quantidade = Convert.ToInt32(c.Rows[0]["QUANTIDADE"]);
                    w.paginacao.total = Convert.ToInt32(c.Rows[0]["TOTAL"]);
                }
                else
                {
                    w.paginacao.primeiro = 1;
                    w.paginacao.ultimo = c.Rows.Count;
                    w.paginacao.quantidade = w.paginacao.ultimo;
                    w.paginacao.total = w.paginacao.ultimo;
                }

                // Sort options are attached only when rows came back; an empty result leaves
                // listOrdenacao unset and all four counters at 0.
                w.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                w.paginacao.primeiro = w.paginacao.ultimo = w.paginacao.quantidade = w.paginacao.total = 0;
            }

            return w;
        }

        public long salvar(fentera.entity.tb_recording texto)
        {
            // A recording without an ID goes to the insert procedure; any ID, including 0, takes
            // the update path.
            if (!texto.ID_MEMO_RECORDING.HasValue)
                return _insert(texto);

            return _update(texto);
        }


        private DataTable _query_recording(WISEPaginacao pag, WISEFiltro filtro, tb_recording texto = null)
        {

            // Each ParameterAdd below uses the table-qualified name of the column in the filtroAdd
            // call that follows it.
            DB.ParameterClear();

            dbquery c = new dbquery();
            c.TabelaAdd("TB_MEMO_RECORDING");
            c.Campo_Add("ID_MEMO_RECORDING");
            c.Campo_Add("DS_TITULO");
            c.Campo_Add("DS_INTRO");
            c.Campo_Add("DS_AUDIO");
            c.Campo_Add("DS_VIDEO");
            c.Campo_Add("ID_SITUACAO");
            c.Campo_Add("DT_INCL");
            c.Campo_Add("ID_NIVEL");

            // Any non-null texto adds the ID equality filter, even when its ID is null. The title
            // and level filters are added only for their non-null fields.
            if (texto != null)
            {
                DB.ParameterAdd("TB_MEMO_RECORDING.ID_MEMO_RECORDING", texto.ID_MEMO_RECORDING);
                c.filtroAdd("ID_MEMO_RECORDING", dbquery.tipoFiltro.IGUAL, string.Empty);

                if (texto.FL_ATIVO.HasValue)
                {
                    DB.ParameterAdd("TB_MEMO_RECORDING.FL_ATIVO", texto.FL_ATIVO);
                    c.filtroAdd("FL_ATIVO", dbquery.tipoFiltro.ILIKE, string.Empty);
                }
            }

            if (texto != null && texto.DS_TITULO != null)
            {
                DB.ParameterAdd("TB_MEMO_RECORDING.DS_TITULO", texto.DS_TITULO);
                c.filtroAdd("DS_TITULO", dbquery.tipoFiltro.ILIKE, string.Empty);
            }

            // The level table is joined by its CODIGO to the recording's ID_NIVEL, and NIVEL is
            // returned as DS_NIVEL, the name the sort options use.
            c.TabelaAdd("TB_ACCESS_NIVEIS");
            c.Campo_Add("NIVEL", "NIVEL AS DS_NIVEL");
            c.refer_Add("CODIGO", "ID_NIVEL", "TB_MEMO_RECORDING");

            if (texto != null && texto.DS_NIVEL != null)
            {       
                DB.ParameterAdd("TB_ACCESS_NIVEIS.NIVEL", texto.DS_NIVEL);
                c.filtroAdd("NIVEL", dbquery.tipoFiltro.ILIKE, string.Empty);
            }

            // "DS_TITULO desc" splits into ["DS_TITULO", "desc"]. A null, empty or rejected value
            // falls back to sorting by title ascending.
            string[] ordenacao = (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "") ? filtro.ordenacao.Split(' ') : null;

            if (ordenacao != null && _ordenacao_valida(ordenacao))
            {
                c.Ordenacao_Add(ordenacao[0], ordenacao[1]);
            }
            else
            {
                c.Ordenacao_Add("TB_MEMO_RECORDING.DS_TITULO", "asc");
            }

            if (pag != null)
            {
                // A negative start becomes 1, while 0 is kept. The end is always start plus 100,
                // so primeiro 1 asks for rows 1 to 101.
                c.paginacao = true;
                if (pag.primeiro < 0)
                    pag.primeiro = 1;
                c.paginacaoini = pag.primeiro;
                c.paginacaofim = pag.primeiro + 100;
            }

            return DB.ExecuteQuery(c);
        }

        private static bool _ordenacao_valida(string[] ordenacao)
        {
            // Requires exactly two parts. The column is matched case-sensitively, but the
            // direction ignores case, so "DS_TITULO ASC" passes and "ds_titulo asc" does not.
            if (ordenacao.Length != 2)
                return false;

            bool campo = ordenacao[0] == "DS_NIVEL" || ordenacao[0] == "DS_TITULO";
            bool direcao = string.Equals(ordenacao[1], "asc", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ordenacao[1], "desc", StringComparison.OrdinalIgnoreCase);

            return campo && direcao;
        }

        private long _insert(fentera.entity.tb_recording recording)
        {

            string cmd = "PCK_POR_MEMOCLASS.RECORDING_SALVAR_NOVO";

            DB.ParameterClear();
            // id_passaporte from the base class goes first, followed by the recording's fields.
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_NIVEL", recording.ID_NIVEL);
            DB.ParameterAdd("P_DS_TITULO", recording.DS_TITULO);
            DB.ParameterAdd("P_DS_INTRO", recording.DS_INTRO);
            DB.ParameterAdd("P_DS_AUDIO", recording.DS_AUDIO);
            DB.ParameterAdd("P_DS_VIDEO", recording.DS_VIDEO);
            DB.ParameterAdd("P_ID_SITUACAO", recording.ID_SITUACAO);

            return (ExecuteProcedure(cmd));
        }

        private long _update(fentera.entity.tb_recording texto)
        {
            string cmd = "PCK_POR_MEMOCLASS.RECORDING_SALVAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            // The recording's own ID is the only parameter the insert procedure does not receive.
            DB.ParameterAdd("P_ID_MEMO_RECORDING", texto.ID_MEMO_RECORDING);
            DB.ParameterAdd("P_ID_NIVEL", texto.ID_NIVEL);
            DB.ParameterAdd("P_DS_TITULO", texto.DS_TITULO);
            DB.ParameterAdd("P_DS_INTRO", texto.DS_INTRO);
            DB.ParameterAdd("P_DS_AUDIO", texto.DS_AUDIO);
            DB.ParameterAdd("P_DS_VIDEO", texto.DS_VIDEO);
            DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);

            return (ExecuteProcedure(cmd));
        }

        public WISESelect selectlistNivel()
        {
            // The select list is built from the CODIGO and NIVEL columns of the active levels.
            return SelectValue.CreateList(_query_recording_nivel(), "CODIGO", "NIVEL");
        }

        private DataTable _query_recording_nivel()
        {

            DB.ParameterClear();

            dbquery c = new dbquery();
            c.TabelaAdd("TB_ACCESS_NIVEIS");
            c.Campo_Add("CODIGO");
            c.Campo_Add("NIVEL");

            // Only levels whose FL_ATIVO equals 1 are returned, with no explicit sort.
            DB.ParameterAdd("TB_ACCESS_NIVEIS.FL_ATIVO", 1);
            c.filtroAdd("FL_ATIVO", dbquery.tipoFiltro.IGUAL, string.Empty);

            return DB.ExecuteQuery(c);
        }

        public tb_recording alterar_corrigir(long ID)
        {
            // Runs the same single-ID query as listar(long), so both return the same entity.
            return tb_recording.Create(_query_recording(null, null, new tb_recording() { ID_MEMO_RECORDING = ID }));
        }
    }
}
