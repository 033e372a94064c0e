/*
 * Lists TB_ACCESS_TURMAS records with their level, language and student count, and builds a PDF
 * report for a professor. Each listing runs raw SQL through the shared DB object and fills a
 * WISELista. The paging block of that list is derived from the returned row count, not from the
 * query. relatorio_turmas reads one view for the professor's rows and another view per row for the
 * students, feeds each pair to ReportTurmas, and then asks it for the PDF.
 */
using System;
using System.Data;
using fentera.entity;

namespace fentera.negocio
{
    public class turma : BaseNegocio, interfaces.iturma
    {
        /// <summary>
        /// The situation codes are fixed here and not read from a table. _query_turma_professor
        /// keeps only STATUS 'N'.
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            WISESelect list = new WISESelect();
            list.Add(new SelectValue() { text = "Encerrada", value = "S" });
            list.Add(new SelectValue() { text = "Em formação", value = "F" });
            list.Add(new SelectValue() { text = "Ativa", value = "N" });
            return list;
        }

        /// <summary>
        /// Returns an empty list, so no ordering choices are offered here.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            return new WISESelect();
        }


        /// <summary>
        /// Passes a sample with only CODIGO set, which makes _query_turma add a single A.CODIGO
        /// condition.
        /// </summary>
        public tb_turma listar(long ID)
        {
            return tb_turma.Create(_query_turma(null, null, new tb_turma() { CODIGO = ID }));
        }


        /// <summary>
        /// Lists only the professor's rows with STATUS 'N', and the counts come from the rows
        /// returned. The sample is never null here, so dt is never null.
        /// </summary>
        public WISELista<tb_turma> listarByProfessor(long ID_PROFESSOR)
        {
            WISELista<tb_turma> ret = new WISELista<tb_turma>();
            DataTable dt = _query_turma_professor(new tb_turma() { ID_PROFESSOR = ID_PROFESSOR });
            ret.list = tb_turma.CreateList(dt);
            ret.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = 0;
                ret.paginacao.ultimo = 0;
                ret.paginacao.quantidade = 0;
                ret.paginacao.total = 0;
            }
            return ret;
        }

        /// <summary>
        /// pag and filtro are passed to _query_turma, but its SQL does not use them. The paging
        /// counts always cover the whole result: 12 rows gives first 1, last 12, quantity 12, total
        /// 12.
        /// </summary>
        public WISELista<tb_turma> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_turma turma = null)
        {
            WISELista<tb_turma> ret = new WISELista<tb_turma>();
            DataTable dt = _query_turma(pag, filtro, turma);
            ret.list = tb_turma.CreateList(dt);
            ret.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = 0;
                ret.paginacao.ultimo = 0;
                ret.paginacao.quantidade = 0;
                ret.paginacao.total = 0;
            }
            return ret;
        }

        /// <summary>
        /// Lists every row, ordered by description, with paging counts taken from the row count.
        /// </summary>
        public WISELista<tb_turma> listar()
        {
            WISELista<tb_turma> ret = new WISELista<tb_turma>();
            DataTable dt = _query_turma();
            ret.list = tb_turma.CreateList(dt);
            ret.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = 0;
                ret.paginacao.ultimo = 0;
                ret.paginacao.quantidade = 0;
                ret.paginacao.total = 0;
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the professor has no rows in the report view. Otherwise the report is
        /// created with DS_NOME from the first row.
        /// </summary>
        public byte[] relatorio_turmas(long ID_PROFESSOR)
        {
            string query = "SELECT * FROM VW_RELATORIO_TURMAS_PROFESSOR WHERE ID_PROFESSOR=" + ID_PROFESSOR.ToString() + " ORDER BY ID_TURMA";
            DB.ParameterClear();
            DataTable dt = DB.ExecuteQuery(query);
            if (dt.Rows.Count == 0)
                return null;
            ReportTurmas relatorio = new ReportTurmas(dt.Rows[0]["DS_NOME"].ToString());
            // One more query runs per row, in ID_TURMA order, so the PDF sections follow that
            // order. Each section gets its students sorted by name.
            foreach (var row in dt.Rows)
            {
                query = "SELECT * FROM VW_RELATORIO_ALUNOS_TURMA WHERE ID_TURMA="+((DataRow)row)["ID_TURMA"].ToString()+" ORDER BY DS_NOME";
                DataTable alunos = DB.ExecuteQuery(query);
                relatorio.GerarTurma((DataRow)row, alunos);
            }
            return relatorio.getPDF();
        }

        /// <summary>
        /// Counts students per active row (STATUS 'N') of a professor by grouping TB_ALUNO_TURMA.
        /// The count comes from the inner join with TB_ALUNO, so a row with no student links does
        /// not appear. A null sample returns null before any SQL runs.
        /// </summary>
        private DataTable _query_turma_professor(tb_turma turma)
        {
            if (turma == null)
                return null;
            DB.ParameterClear();
            string sql = @"
select TB_ACCESS_TURMAS.DESCRICAO, COUNT(*) as QT_ALUNOS, TB_ACCESS_TURMAS.CODIGO, TB_ACCESS_NIVEIS.CODIGO AS NIVEL_CODIGO, TB_ACCESS_NIVEIS.NIVEL AS NIVEL_DESCRICAO, TB_ACCESS_IDIOMAS.CODIGO AS IDIOMA_CODIGO, TB_ACCESS_IDIOMAS.IDIOMA AS IDIOMA_DESCRICAO,
        TB_ACCESS_TURMAS.STATUS, TB_ACCESS_TURMAS.PEC, TB_ACCESS_TURMAS.ID_PROFESSOR
from TB_ALUNO_TURMA inner join TB_ALUNO
on TB_ALUNO_TURMA.ID_ALUNO = TB_ALUNO.ID_ALUNO
left join TB_ACCESS_TURMAS on TB_ALUNO_TURMA.ACCESS_TURMA = TB_ACCESS_TURMAS.CODIGO
left join TB_ACCESS_NIVEIS on TB_ACCESS_TURMAS.NIVEL = TB_ACCESS_NIVEIS.CODIGO
left join TB_ACCESS_IDIOMAS on TB_ACCESS_IDIOMAS.CODIGO = TB_ACCESS_NIVEIS.IDIOMA
WHERE TB_ACCESS_TURMAS.STATUS = 'N' AND TB_ACCESS_TURMAS.ID_PROFESSOR = " + turma.ID_PROFESSOR + " GROUP BY TB_ALUNO_TURMA.ACCESS_TURMA, TB_ACCESS_TURMAS.DESCRICAO, TB_ACCESS_NIVEIS.CODIGO, TB_ACCESS_NIVEIS.NIVEL, TB_ACCESS_IDIOMAS.CODIGO, TB_ACCESS_TURMAS.STATUS, TB_ACCESS_TURMAS.PEC, TB_ACCESS_TURMAS.ID_PROFESSOR, TB_ACCESS_TURMAS.CODIGO, TB_ACCESS_IDIOMAS.IDIOMA ORDER BY DESCRICAO";
            return DB.ExecuteQuery(sql);
        }
        private DataTable _query_turma(WISEPaginacao pag, WISEFiltro filtro, tb_turma turma = null)
        {
            DB.ParameterClear();
            string sql = @"
SELECT A.CODIGO, A.DESCRICAO, A.NIVEL AS NIVEL_CODIGO, STATUS, PEC, ID_PROFESSOR,  
TB_ACCESS_NIVEIS.NIVEL AS NIVEL_DESCRICAO, TB_ACCESS_NIVEIS.IDIOMA AS IDIOMA_CODIGO,
TB_ACCESS_IDIOMAS.IDIOMA AS IDIOMA_DESCRICAO,
(select count(*)  from TB_ALUNO_TURMA WHERE ACCESS_TURMA = A.CODIGO) QT_ALUNOS
FROM TB_ACCESS_TURMAS A LEFT JOIN TB_ACCESS_NIVEIS  ON (TB_ACCESS_NIVEIS.CODIGO = A.NIVEL)
					   LEFT JOIN TB_ACCESS_IDIOMAS ON (TB_ACCESS_IDIOMAS.CODIGO= TB_ACCESS_NIVEIS.IDIOMA)
";
            // The first condition added is prefixed with where and each later one with and. CODIGO
            // and ID_PROFESSOR apply only above 0, and STATUS only when not blank.
            if (turma != null)
            {
                string juncao = " where ";
                if (turma.CODIGO != null && turma.CODIGO > 0)
                {
                    sql += juncao + "A.CODIGO= " + turma.CODIGO.ToString() + " ";
                    juncao = " and ";
                }
                if (!string.IsNullOrWhiteSpace(turma.STATUS))
                {
                    // Backslashes and single quotes are doubled inside the quoted literal, so O'X
                    // becomes 'O''X'.
                    sql += juncao + "STATUS='" + turma.STATUS.Replace("\\", "\\\\").Replace("'", "''") + "'";
                    juncao = " and ";
                }
                if (turma.ID_PROFESSOR != null && turma.ID_PROFESSOR > 0)
                {
                    sql += juncao + "ID_PROFESSOR= " + turma.ID_PROFESSOR.ToString() + " ";
                }
            }
            // The ordering is appended after all conditions, so it stays at the end of the
            // statement.
            sql += " order by A.DESCRICAO";
            return this.DB.ExecuteQuery(sql);
        }

        /// <summary>
        /// Runs the same select as _query_turma, with no conditions and ordered by description.
        /// </summary>
        private DataTable _query_turma()
        {
            DB.ParameterClear();
            string sql = @"
                SELECT A.CODIGO, A.DESCRICAO, A.NIVEL AS NIVEL_CODIGO, STATUS, PEC, ID_PROFESSOR,  
TB_ACCESS_NIVEIS.NIVEL AS NIVEL_DESCRICAO, TB_ACCESS_NIVEIS.IDIOMA AS IDIOMA_CODIGO,
TB_ACCESS_IDIOMAS.IDIOMA AS IDIOMA_DESCRICAO,
(select count(*)  from TB_ALUNO_TURMA WHERE ACCESS_TURMA = A.CODIGO) QT_ALUNOS
FROM TB_ACCESS_TURMAS A LEFT JOIN TB_ACCESS_NIVEIS  ON (TB_ACCESS_NIVEIS.CODIGO = A.NIVEL)
					   LEFT JOIN TB_ACCESS_IDIOMAS ON (TB_ACCESS_IDIOMAS.CODIGO= TB_ACCESS_NIVEIS.IDIOMA) order by A.DESCRICAO 
                ";
            return this.DB.ExecuteQuery(sql);
        }

    }
}
