/*
 * Checks the choices that several business classes build in code, comparing their values, counts
 * or single texts. The valores helper turns a WISESelect into its values in list order, so the
 * array asserts pin both which choices there are and their order.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    /// <summary>
    /// The pick lists that the business classes build in code, with no database.
    /// </summary>
    public class PickListTests
    {
        /// <summary>
        /// Projects each item's value in order; Assert.Equal on the arrays then fails on a missing,
        /// extra or reordered choice.
        /// </summary>
        private static string[] valores(WISESelect lista)
        {
            return lista.Select(s => s.value).ToArray();
        }

        [Fact]
        public void geral_lists_domains_states_and_person_types()
        {
            geral g = new geral();
            Assert.Equal(new[] { "1", "2", "3", "4" }, valores(g.selectlistDominio()));
            Assert.Equal(27, g.selectlistUF().Count);
            // Single fails if "SP" appears zero times or more than once, so this also guards
            // against a duplicated state.
            Assert.Equal("SÃO PAULO", g.selectlistUF().Single(s => s.value == "SP").text);
            Assert.Equal(new[] { "F", "J" }, valores(g.selectlistTipoPessoa()));
        }

        [Fact]
        public void calendario_and_evento_list_situations_types_and_orderings()
        {
            calendario c = new calendario();
            // Ordering values are a column name plus a direction, ready to drop into an ORDER BY,
            // e.g. "DT_EVENTO desc".
            Assert.Equal(new[] { "DT_EVENTO asc", "DT_EVENTO desc", "ID_SITUACAO asc", "ID_SITUACAO desc" }, valores(c.selectlistOrdenacao()));
            Assert.Equal(new[] { "1", "2" }, valores(c.selectlistSituacao()));
            Assert.Equal(new[] { "1" }, valores(c.selectlistTipo()));

            evento e = new evento();
            Assert.Equal(new[] { "1", "2", "3" }, valores(e.selectlistSituacao()));
            Assert.Equal(new[] { "DT_EVENTO asc", "DT_EVENTO desc", "DS_TITULO asc", "DS_TITULO desc" }, valores(e.selectlistOrdenacao()));
        }

        [Fact]
        public void encontro_and_video_list_order_codes_recurrences_and_time_zones()
        {
            encontro e = new encontro();
            Assert.Equal(new[] { "1", "2", "3", "4" }, valores(e.selectlist_ordenacao()));
            Assert.Equal(new[] { "1", "2", "3" }, valores(e.selectlist_recurrence()));
            // Time zones start with Pacific/Midway, and each text is its value with spaces around
            // each slash, so "Pacific/Midway" shows as "Pacific / Midway".
            Assert.Equal("Pacific/Midway", e.selectlist_timezone().First().value);
            Assert.All(e.selectlist_timezone(), s => Assert.Equal(s.value.Replace("/", " / "), s.text));

            Assert.Equal(new[] { "1", "2", "3", "4" }, valores(new video().selectlistOrdenacao()));
        }

        [Fact]
        public void the_other_classes_list_their_fixed_choices()
        {
            aluno a = new aluno();
            Assert.Equal(new[] { "1", "0" }, valores(a.selectlistTipoMatricula()));
            // Only the count of the student orderings is pinned here, not their values.
            Assert.Equal(8, a.selectlistOrdenacao().Count);
            Assert.Equal(new[] { "1", "2" }, valores(new notificacao_acao().selectlistTipoAcao()));
            Assert.Equal(new[] { "", "ios-done-all", "chatboxes" }, valores(new notificacao_acao().selectlistIcone()));
            Assert.Equal(new[] { "S", "F", "N" }, valores(new turma().selectlistSituacao()));
            // Classes offer no ordering at all, so the list is expected empty, not null.
            Assert.Empty(new turma().selectlistOrdenacao());
            Assert.Equal(new[] { "DS_NOME asc", "DS_NOME desc" }, valores(new professor().selectlistOrdenacao()));
            // As with students, only the number of user orderings is checked.
            Assert.Equal(6, new seg_usuario().selectlistOrdenacao().Count);
        }
    }
}
