/*
 * Exercises the texto business class against the database. Private helpers insert level and text
 * rows straight through Banco.sql. Each test then reads them back through texto's select lists,
 * its single-row and paged listings, salvar, and the student app queries. Titles and names are
 * built from the ids Banco.novoId returns, so a title or level filter can pick out the rows that
 * one test inserted.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class textoTests
    {
        /// <summary>
        /// Inserts a level named "Nível " plus its id and returns the id. The tests compare that
        /// name against DS_NIVEL and the select-list text. Pass 0 to insert an inactive level.
        /// </summary>
        private static long nivel(int ativo = 1)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, FL_ATIVO) VALUES (" + id + ", 'Nível " + id + "', " + ativo + ")");
            return id;
        }

        /// <summary>
        /// Inserts a text under the given level with situation 1 and intro "Intro " plus the id.
        /// The title is stored exactly as given, so callers add their own suffix to control sort
        /// order.
        /// </summary>
        private static long texto(string titulo, long idNivel, int ativo = 1)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS (ID_MEMO_TEXTO, DS_TITULO, DS_INTRO, ID_NIVEL, ID_SITUACAO, FL_ATIVO, DT_INCL) VALUES ("
                + id + ", '" + titulo + "', 'Intro " + id + "', " + idNivel + ", 1, " + ativo + ", NOW())");
            return id;
        }

        [Fact]
        public void ordering_and_level_lists_offer_the_sorts_and_only_active_levels()
        {
            // One active and one inactive level, so the level list can be checked for both
            // inclusion and exclusion.
            long ativo = nivel(1), inativo = nivel(0);

            texto t = new texto();
            // Only the option values are compared, in order: each of the two sortable columns,
            // ascending then descending.
            Assert.Equal(new[] { "DS_NIVEL asc", "DS_NIVEL desc", "DS_TITULO asc", "DS_TITULO desc" }, t.selectlistOrdenacao().Select(s => s.value));
            WISESelect niveis = t.selectlistNivel();
            // Each level option carries the id as its value and the level name as its text.
            Assert.Contains(niveis, s => s.value == ativo.ToString() && s.text == "Nível " + ativo);
            Assert.DoesNotContain(niveis, s => s.value == inativo.ToString());
        }

        [Fact]
        public void listar_and_alterar_corrigir_get_one_text_with_its_level_name()
        {
            long n = nivel();
            long id = texto("Texto " + n, n);

            texto t = new texto();
            tb_mytext um = t.listar(id);
            Assert.Equal("Texto " + n, um.DS_TITULO);
            Assert.Equal("Intro " + id, um.DS_INTRO);
            Assert.Equal(n, um.ID_NIVEL);
            Assert.Equal("Nível " + n, um.DS_NIVEL);
            // alterar_corrigir is expected to return the same text row as listar, checked here by
            // its id.
            Assert.Equal(id, t.alterar_corrigir(id).ID_MEMO_TEXTO);
            // A fresh id matches no row, so listar is expected to give null rather than an empty
            // object.
            Assert.Null(t.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_pages_the_texts_matching_a_title_in_the_chosen_order()
        {
            long n = nivel();
            string titulo = "Paginado " + n;
            // The suffixes A, B and C fix the title order among the three rows that share this
            // prefix.
            long a = texto(titulo + " A", n), b = texto(titulo + " B", n), c = texto(titulo + " C", n);

            texto t = new texto();
            // Descending by title the rows are C, B, A. Starting at position 2 with no page size
            // set yields the rest of the list: B, then A.
            WISELista<tb_mytext> pagina = t.listar(new WISEPaginacao() { primeiro = 2 }, new WISEFiltro() { ordenacao = "DS_TITULO desc" }, new tb_mytext() { DS_TITULO = titulo });
            Assert.Equal(new long?[] { b, a }, pagina.list.Select(x => x.ID_MEMO_TEXTO));
            // The paging block reports first 2, last 3, 2 rows on this page and 3 rows in total.
            Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });
            Assert.NotNull(pagina.listOrdenacao);

            // Without paging all rows are one page, by title ascending.
            WISELista<tb_mytext> todos = t.listar(null, null, new tb_mytext() { DS_TITULO = titulo });
            Assert.Equal(new long?[] { a, b, c }, todos.list.Select(x => x.ID_MEMO_TEXTO));
            Assert.Equal(new[] { 1, 3, 3, 3 }, new[] { todos.paginacao.primeiro, todos.paginacao.ultimo, todos.paginacao.quantidade, todos.paginacao.total });

            // A title that matches nothing yields an empty list, and the sort options are then
            // left null.
            WISELista<tb_mytext> nenhum = t.listar(null, null, new tb_mytext() { DS_TITULO = "Nenhum " + n });
            Assert.Empty(nenhum.list);
            Assert.Null(nenhum.listOrdenacao);
        }

        [Fact]
        public void listar_narrows_by_level_name_and_active_flag()
        {
            long n = nivel(), outro = nivel();
            string titulo = "Filtrado " + n;
            long ativo = texto(titulo + " A", n, 1), inativo = texto(titulo + " B", n, 0);
            // This third text has a matching title but another level, so the level-name filter
            // must drop it.
            texto(titulo + " C", outro);

            texto t = new texto();
            // Filtering by level name alone keeps the inactive text, and adding FL_ATIVO = 1
            // removes it.
            Assert.Equal(new long?[] { ativo, inativo }, t.listar(null, null, new tb_mytext() { DS_TITULO = titulo, DS_NIVEL = "Nível " + n }).list.Select(x => x.ID_MEMO_TEXTO));
            Assert.Equal(new long?[] { ativo }, t.listar(null, null, new tb_mytext() { DS_TITULO = titulo, DS_NIVEL = "Nível " + n, FL_ATIVO = 1 }).list.Select(x => x.ID_MEMO_TEXTO));
        }
    

        [Fact]
        public void salvar_inserts_then_changes_a_text()
        {
            texto t = new texto();
            // An admin session is set before salvar writes.
            t.setsessao(seg_sessaoTests.admin());
            long n = nivel();
            // Without ID_MEMO_TEXTO, salvar inserts and returns the new id. Passing that id back
            // below updates the same row.
            long id = t.salvar(new tb_mytext() { ID_NIVEL = n, DS_TITULO = "Texto", DS_INTRO = "Intro", ID_SITUACAO = 1 });
            Assert.Equal("Texto", t.listar(id).DS_TITULO);

            t.salvar(new tb_mytext() { ID_MEMO_TEXTO = id, ID_NIVEL = n, DS_TITULO = "Mudado", DS_INTRO = "Intro", ID_SITUACAO = 1 });
            Assert.Equal("Mudado", t.listar(id).DS_TITULO);
        }

        [Fact]
        public void the_app_pages_a_students_texts_with_what_is_done_and_what_is_new()
        {
            long turma = Banco.novoId(), aluno = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            // Eleven texts, each on its own new level, are linked to the student in one class. The
            // first two get situation 3 and the rest situation 1. Every link is back-dated by a
            // minute so it falls before the fetched date stored near the end.
            for (int i = 0; i < 11; i++)
            {
                Banco.sql("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_MEMO_TEXTO, ID_ALUNO, ID_TURMA, ID_SITUACAO, DT_INCL) VALUES ("
                    + texto("T", nivel()) + ", " + aluno + ", " + turma + ", " + (i < 2 ? 3 : 1) + ", NOW() - INTERVAL 1 MINUTE)");
            }
            texto t = new texto();

            // Eleven rows split into ten on page 1 and one on page 2.
            Assert.Equal(10, t.listar_my_text(aluno, 1, (int)turma).Count);
            Assert.Single(t.listar_my_text(aluno, 2, (int)turma));
            MemoClassPercent feito = t.memo_class_percent(aluno, (int)turma);
            // Two of the eleven rows have situation 3. 2 / 11 is about 18.2 percent, expected here
            // as 18.
            Assert.Equal(new int?[] { 2, 11, 18 }, new[] { feito.QTD_FEITO, feito.QTD_TOTAL, feito.NR_PERCENTUAL });

            // Before any fetched date is saved, all eleven links count toward the badge.
            Assert.Equal(11, t.memo_class_badge(aluno, (int)turma).QTD_TEXTO);
            t.salvar_last_fetched_date(aluno, (int)turma, 1);
            // After salvar_last_fetched_date, the back-dated links are no longer counted.
            Assert.Equal(0, t.memo_class_badge(aluno, (int)turma).QTD_TEXTO);
        }
    }
}
