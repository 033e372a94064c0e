/*
 * Reads a student's grade records in three ways. listar runs a join of enrollments, class details,
 * class dates, levels and report rows, then wraps the rows with page counters that cover all of
 * them. listar_aluno_nota and listar_nota call stored procedures, and the first of them fetches
 * ten rows per page number. Each query clears the shared DB parameter set before adding its own
 * values.
 */
using ralvelin.com.conexao;
using ralvelin.com.bancodedados;

using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;

namespace fentera.negocio
{
    public class nota_aluno : BaseNegocio, fentera.interfaces.inota_aluno
    {
        /// <summary>
        /// Counters always describe the full result: 12 rows give primeiro 1, ultimo 12 and
        /// quantidade and total 12, and no rows give zeros everywhere.
        /// </summary>
        public WISELista<cdb_boletim> listar(int ID_ALUNO, DateTime dataRef)
        {
            WISELista<cdb_boletim> lista = new WISELista<cdb_boletim>();

            DataTable dt = _query_(ID_ALUNO, dataRef);
            lista.list = cdb_boletim.CreateList(dt);
            lista.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                lista.paginacao.primeiro = 1;
                lista.paginacao.ultimo = dt.Rows.Count;
                lista.paginacao.quantidade = lista.paginacao.ultimo;
                lista.paginacao.total = lista.paginacao.ultimo;
            }
            else
            {
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }
        /// <summary>
        /// Only classes with FL_MOSTRAR 'S' are included, newest Data first. Creation and end dates
        /// are formatted with style 103 (dd/mm/yyyy), and ANO and MES come from the end date.
        /// </summary>
        private DataTable _query_(int ID_ALUNO, DateTime dataRef)
        {

            string query =
            "\r\nSELECT TB_ALUNO_TURMA.ACCESS_TURMA, TB_ACCESS_TURMAS.PEC AS TIPO, TB_ACCESS_NIVEIS.NIVEL AS CURSO, TB_ACCESS_TURMAS.DESCRICAO AS DS_TURMA, cdb_boletim.*,\r\n" +
            "    CONVERT(VARCHAR,cdb_turmas.data_criacao,103) data_criacao, CONVERT(VARCHAR,cdb_turmas.data_termino,103) data_termino, \r\n" +
            "    YEAR(cdb_turmas.data_termino) ANO, MONTH(cdb_turmas.data_termino) MES\r\n" +
            "FROM TB_ALUNO_TURMA INNER JOIN TB_ACCESS_TURMAS ON (TB_ALUNO_TURMA.ACCESS_TURMA = TB_ACCESS_TURMAS.CODIGO)\r\n" +
            "    INNER JOIN cdb_turmas ON (cdb_turmas.codigo = TB_ALUNO_TURMA.ACCESS_TURMA)\r\n" +
            "    INNER JOIN cdb_boletim ON (cdb_boletim.cgm = TB_ALUNO_TURMA.ID_ALUNO AND cdb_boletim.TURMA = TB_ALUNO_TURMA.ACCESS_TURMA)\r\n" +
            "    INNER JOIN TB_ACCESS_NIVEIS ON (TB_ACCESS_TURMAS.NIVEL = TB_ACCESS_NIVEIS.CODIGO)\r\n" +
            "WHERE ID_ALUNO = " + ID_ALUNO + " AND TB_ACCESS_TURMAS.FL_MOSTRAR = 'S' ORDER BY Data DESC";

            DB.ParameterClear();
            DB.ParameterAdd("DH_REF", dataRef);
            return DB.ExecuteQuery(query);
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows, and rethrows any exception to
        /// the caller.
        /// </summary>
        public List<AlunoNota> listar_aluno_nota(long ID_ALUNO,int PAGE)
        {
            try
            {

                List<AlunoNota> lista = new List<AlunoNota>();

                DataTable dt = get_aluno_nota(ID_ALUNO,PAGE);
                if (dt.Rows.Count > 0)
                {
                    lista = AlunoNota.CreateList(dt);

                }

                return lista;

            }
            catch (Exception ex)
            {

                throw ex;

            }
        }
        
        /// <summary>
        /// Page size is fixed at 10, and page_no is passed through unchanged.
        /// </summary>
        private DataTable get_aluno_nota(long id_aluno,int page_no)
        {
            try
            {

                String proc = "PCK_POR_MOBILE.ALUNO_NOTA_TURMA";
                DB.ParameterClear();

                DB.ParameterAdd("id_aluno", id_aluno);
                DB.ParameterAdd("page_no", page_no);
                DB.ParameterAdd("page_size", 10);

                return ExecuteProc(proc);

            }
            catch (Exception ex)
            {

                throw ex;

            }
        }

        /// <summary>
        /// Grades come from procedure ALUNO_listar_nota and are mapped into the same cdb_boletim
        /// type that listar uses.
        /// </summary>
        public List<cdb_boletim> listar_nota(long ID_ALUNO)
        {
            return cdb_boletim.CreateList(_query_nota(ID_ALUNO));
        }
        private DataTable _query_nota(long ID_ALUNO)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_listar_nota";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_ALUNO", ID_ALUNO);
            return ExecuteProcedureDT(proc);
        }



    }
}
