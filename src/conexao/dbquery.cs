/*
 * Collects the parts of one SELECT in lists and renders them only in montar, which reads filter
 * values from a parameter dictionary and records each value it uses as @p0, @p1 and so on for the
 * caller to bind. Columns, joins and filters belong to whichever table was added last when they
 * were added, so TabelaAdd for a table must come before that table's other calls. With paginacao
 * set, the plain query is wrapped in two outer queries that number its rows and keep the rows from
 * paginacaoini to paginacaofim.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ralvelin.com.conexao
{
    /// <summary>
    /// Builds a SELECT from tables, columns, joins, filters and ordering. A filter on COLUMN takes
    /// its value from the parameter "TABLE.COLUMN" ("TABLE.COLUMN1" and "TABLE.COLUMN2" for a
    /// range), TABLE being the table last added; a filter whose value is null is left out.
    /// </summary>
    public class dbquery
    {
        /// <summary>
        /// Many names share one value, so montar branches on the value alone: every alias of IGUAL
        /// renders as =, every alias of LIKE as LIKE with % on both sides, and every alias of
        /// CUSTOM inserts condicao unchanged.
        /// </summary>
        public enum tipoFiltro
        {
            IGUAL, Igual = IGUAL, igual = IGUAL, IgualA = IGUAL, Equal = IGUAL, Equals = IGUAL, IgualParametrizado = IGUAL, _numero_ = IGUAL,
            LIKE, Like = LIKE, ILIKE = LIKE, COMO = LIKE, Contem = LIKE, contains = LIKE, _texto_ = LIKE,
            DIFERENTE, diferente = DIFERENTE,
            Maior, largerthan = Maior,
            MaiorOuIgualA, maiorouigual = MaiorOuIgualA,
            Entre, between = Entre,
            CUSTOM, NULO = CUSTOM, _virgulasLike = CUSTOM
        }

        private class filtro
        {
            public string tabela;
            public string campo;
            public tipoFiltro tipo;
            /// <summary>
            /// Read only for CUSTOM filters, where it is the whole condition text.
            /// </summary>
            public string condicao;
        }

        private readonly List<string> tabelas = new List<string>();
        private readonly List<string> campos = new List<string>();
        private readonly List<string> juncoes = new List<string>();
        private readonly List<filtro> filtros = new List<filtro>();
        /// <summary>
        /// Each entry is a "column direction" string, and paging relies on its first space to find
        /// where the column name ends.
        /// </summary>
        private readonly List<string> ordenacao = new List<string>();

        /// <summary>
        /// When true, montar adds row numbering and keeps the rows from paginacaoini to
        /// paginacaofim, both bounds included.
        /// </summary>
        public bool paginacao;
        public int paginacaoini;
        public int paginacaofim;

        private string tabela
        {
            // Throws ArgumentOutOfRangeException if no table has been added yet.
            get { return tabelas[tabelas.Count - 1]; }
        }

        public void TabelaAdd(string nome, string alias = "")
        {
            // The first table added becomes the FROM table; each later one enters the query only
            // through a refer_Add join.
            tabelas.Add(nome);
        }

        public void Campo_Add(string campo, string expressao = "")
        {
            // For example, after TabelaAdd("tb_blog"), Campo_Add("DS_TITULO") adds
            // "tb_blog.DS_TITULO"; a non-empty expressao replaces the column name after the
            // prefix.
            campos.Add(string.IsNullOrEmpty(expressao) ? tabela + "." + campo : tabela + "." + expressao);
        }

        /// <summary>
        /// Joins the table last added on its column campo to column campoRef of tabelaRef.
        /// </summary>
        public void refer_Add(string campo, string campoRef, string tabelaRef)
        {
            // For example, TabelaAdd("tb_usuario") followed by refer_Add("ID_USUARIO",
            // "ID_USUARIO", "tb_blog") appends " INNER JOIN tb_usuario ON tb_usuario.ID_USUARIO =
            // tb_blog.ID_USUARIO".
            juncoes.Add(" INNER JOIN " + tabela + " ON " + tabela + "." + campo + " = " + tabelaRef + "." + campoRef);
        }

        public void filtroAdd(string campo, tipoFiltro tipo, string condicao = "", bool parametrizado = false)
        {
            // The table is captured now, so the filter's parameter key stays tied to this table
            // even after more tables are added.
            filtros.Add(new filtro() { tabela = tabela, campo = campo, tipo = tipo, condicao = condicao });
        }

        public void Ordenacao_Add(string campo, string direcao)
        {
            // The direction is appended as given, for example "tb_blog.DH_ALT DESC".
            ordenacao.Add(campo + " " + direcao);
        }

        /// <summary>
        /// The SQL text; each value it takes from parametros goes into usados under its placeholder.
        /// </summary>
        public string montar(IDictionary<string, object> parametros, IDictionary<string, object> usados)
        {
            // Columns and joins appear in the SQL in the order they were added.
            StringBuilder sql = new StringBuilder("SELECT " + string.Join(", ", campos) + " FROM " + tabelas[0]);
            foreach (string j in juncoes)
            {
                sql.Append(j);
            }

            List<string> condicoes = new List<string>();
            foreach (filtro f in filtros)
            {
                string coluna = f.tabela + "." + f.campo;
                // A CUSTOM condition is added even when no parameter value exists for it.
                if (f.tipo == tipoFiltro.CUSTOM)
                {
                    condicoes.Add(f.condicao);
                }
                else if (f.tipo == tipoFiltro.Entre)
                {
                    // A range needs both ends: if "T.C1" is set but "T.C2" is missing, the whole
                    // filter is dropped.
                    object v1 = valor(parametros, coluna + "1"), v2 = valor(parametros, coluna + "2");
                    if (v1 != null && v2 != null)
                    {
                        condicoes.Add(coluna + " BETWEEN " + marcar(usados, v1) + " AND " + marcar(usados, v2));
                    }
                }
                else
                {
                    object v = valor(parametros, coluna);
                    if (v != null)
                    {
                        switch (f.tipo)
                        {
                            // The wildcards go into the bound value, not into the SQL, so "abc" is
                            // bound as "%abc%".
                            case tipoFiltro.LIKE: condicoes.Add(coluna + " LIKE " + marcar(usados, "%" + v + "%")); break;
                            case tipoFiltro.DIFERENTE: condicoes.Add(coluna + " <> " + marcar(usados, v)); break;
                            case tipoFiltro.Maior: condicoes.Add(coluna + " > " + marcar(usados, v)); break;
                            case tipoFiltro.MaiorOuIgualA: condicoes.Add(coluna + " >= " + marcar(usados, v)); break;
                            default: condicoes.Add(coluna + " = " + marcar(usados, v)); break;
                        }
                    }
                }
            }
            // All conditions are joined with AND; when no filter has a value, no WHERE is written.
            if (condicoes.Count > 0)
            {
                sql.Append(" WHERE " + string.Join(" AND ", condicoes));
            }

            string ordem = string.Join(", ", ordenacao);
            if (!paginacao)
            {
                return ordem.Length > 0 ? sql + " ORDER BY " + ordem : sql.ToString();
            }

            // The ordering runs on the inner query's columns, so a table prefix is dropped there.
            List<string> ordemQ = new List<string>();
            foreach (string o in ordenacao)
            {
                // For "tb_blog.DH_ALT DESC", the first space is at index 14 and the last dot
                // before it at index 7, which gives "Q.DH_ALT DESC".
                ordemQ.Add("Q." + o.Substring(o.LastIndexOf('.', o.IndexOf(' ')) + 1));
            }
            // ROW_NUMBER needs an ORDER BY, so without any ordering a constant is used and the
            // numbering follows the order in which the rows arrive.
            string numerar = ordemQ.Count > 0 ? string.Join(", ", ordemQ) : "(SELECT 1)";
            // Q numbers every row and counts all of them in TOTAL, and P keeps one page and adds
            // PRIMEIRO, ULTIMO and QUANTIDADE over the kept rows. For example, bounds 11 and 20
            // over 25 rows return rows 11 to 20 with TOTAL 25, PRIMEIRO 11, ULTIMO 20 and
            // QUANTIDADE 10. The two bounds take the next @p names after the filters' names.
            return "SELECT P.*, MIN(P.NR_LINHA) OVER () AS PRIMEIRO, MAX(P.NR_LINHA) OVER () AS ULTIMO, COUNT(*) OVER () AS QUANTIDADE FROM ("
                + "SELECT Q.*, ROW_NUMBER() OVER (ORDER BY " + numerar + ") AS NR_LINHA, COUNT(*) OVER () AS TOTAL FROM (" + sql + ") Q"
                + ") P WHERE P.NR_LINHA BETWEEN " + marcar(usados, paginacaoini) + " AND " + marcar(usados, paginacaofim) + " ORDER BY P.NR_LINHA";
        }

        private static object valor(IDictionary<string, object> parametros, string nome)
        {
            object v;
            // A missing key, null and DBNull all count as no value, and that drops the filter.
            if (!parametros.TryGetValue(nome, out v) || v == null || v == DBNull.Value)
            {
                return null;
            }
            return v;
        }

        private static string marcar(IDictionary<string, object> usados, object v)
        {
            // The name comes from the current count, so names stay unique and follow the order of
            // use: p0, then p1, and so on.
            string nome = "p" + usados.Count;
            usados.Add(nome, v);
            return "@" + nome;
        }
    }
}
