/*
 * Checks the SQL text that dbquery.montar builds and the parameters it binds. Filter values come
 * from the parametros dictionary under "TABLE.COLUMN" keys. They are bound into usados under names
 * p0, p1 and so on, in the order they are used, and a filter whose value is null is dropped.
 */
using System;
using System.Collections.Generic;
using ralvelin.com.conexao;
using Xunit;

namespace fentera.Tests
{
    /// <summary>
    /// The SQL that dbquery builds from its tables, filters, joins, ordering and paging.
    /// </summary>
    public class dbqueryTests
    {
        /// <summary>
        /// Filter values are keyed "TABLE.COLUMN" and matched without regard to case.
        /// </summary>
        private readonly Dictionary<string, object> parametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> usados = new Dictionary<string, object>();

        private static dbquery usuarios()
        {
            dbquery q = new dbquery();
            q.TabelaAdd("TB_SEG_USUARIO");
            q.Campo_Add("ID_USUARIO");
            q.Campo_Add("DS_NOME");
            return q;
        }

        [Fact]
        public void a_filter_whose_value_is_null_is_left_out()
        {
            dbquery q = usuarios();
            parametros["TB_SEG_USUARIO.ID_USUARIO"] = null;
            parametros["TB_SEG_USUARIO.DS_NOME"] = "Ana";
            q.filtroAdd("ID_USUARIO", dbquery.tipoFiltro.IgualParametrizado);
            q.filtroAdd("DS_NOME", dbquery.tipoFiltro.Like);

            Assert.Equal("SELECT TB_SEG_USUARIO.ID_USUARIO, TB_SEG_USUARIO.DS_NOME FROM TB_SEG_USUARIO WHERE TB_SEG_USUARIO.DS_NOME LIKE @p0", q.montar(parametros, usados));
            // The Like filter binds the value wrapped in percent signs, and it takes p0 because
            // the dropped null filter bound nothing.
            Assert.Equal("%Ana%", usados["p0"]);
        }

        [Fact]
        public void a_range_binds_column1_and_column2_and_custom_text_goes_in_as_given()
        {
            dbquery q = new dbquery();
            q.TabelaAdd("TB_CALENDARIO");
            q.Campo_Add("ID_CALENDARIO");
            parametros["TB_CALENDARIO.DT_EVENTO1"] = new DateTime(2024, 1, 1);
            parametros["TB_CALENDARIO.DT_EVENTO2"] = new DateTime(2024, 1, 31);
            // With the last argument true the range reads the keys DT_EVENTO1 and DT_EVENTO2 and
            // binds them as p0 and p1.
            q.filtroAdd("DT_EVENTO", dbquery.tipoFiltro.between, "", true);
            // Given custom text, the filter writes that text as it stands instead of a test on its
            // own column.
            q.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.NULO, "ID_USUARIO IS NULL");

            Assert.EndsWith("WHERE TB_CALENDARIO.DT_EVENTO BETWEEN @p0 AND @p1 AND ID_USUARIO IS NULL", q.montar(parametros, usados));
            Assert.Equal(new DateTime(2024, 1, 31), usados["p1"]);
        }

        [Fact]
        public void a_join_orders_and_pages_on_the_columns_of_the_inner_query()
        {
            dbquery q = usuarios();
            q.TabelaAdd("TB_SEG_USUARIO_SIT");
            q.Campo_Add("DS_SITUACAO");
            // The joined table's ID_SITUACAO is matched to the TB_SEG_USUARIO column, which gives
            // the INNER JOIN checked below.
            q.refer_Add("ID_SITUACAO", "ID_SITUACAO", "TB_SEG_USUARIO");
            q.Campo_Add("NIVEL", "NIVEL AS DS_NIVEL");
            q.Ordenacao_Add("TB_SEG_USUARIO.DS_NOME", "asc");
            // Paging wraps the query in Q and P. The ordering is rewritten to Q's column, each row
            // gets NR_LINHA plus first, last, count and total columns, and the bounds 11 and 111
            // are bound as p0 and p1 because no filter took a name first.
            q.paginacao = true;
            q.paginacaoini = 11;
            q.paginacaofim = 111;

            string sql = q.montar(parametros, usados);
            Assert.Contains("FROM TB_SEG_USUARIO INNER JOIN TB_SEG_USUARIO_SIT ON TB_SEG_USUARIO_SIT.ID_SITUACAO = TB_SEG_USUARIO.ID_SITUACAO", sql);
            Assert.Contains("TB_SEG_USUARIO_SIT.NIVEL AS DS_NIVEL", sql);
            Assert.Contains("ROW_NUMBER() OVER (ORDER BY Q.DS_NOME asc)", sql);
            foreach (string coluna in new[] { "PRIMEIRO", "ULTIMO", "QUANTIDADE", "TOTAL" })
            {
                Assert.Contains(" AS " + coluna, sql);
            }
            Assert.EndsWith("WHERE P.NR_LINHA BETWEEN @p0 AND @p1 ORDER BY P.NR_LINHA", sql);
            Assert.Equal(new object[] { 11, 111 }, new[] { usados["p0"], usados["p1"] });
        }
    }
}
