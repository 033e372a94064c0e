/*
 * Tests the recording class over TB_MEMO_RECORDING: its sort and level pick lists, fetching one
 * recording, paged and filtered searches, and saving. The nivel and gravacao helpers insert rows
 * keyed by Banco.novoId. Each test builds its titles from a fresh id, so filtering by title keeps
 * it apart from rows left in the shared database by other tests.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class recordingTests
    {
        /// <summary>
        /// Inserts a level named "Nível " plus its id; ativo goes straight into FL_ATIVO.
        /// </summary>
        private static long nivel(int ativo = 1)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, FL_ATIVO) VALUES (" + id + ", 'Nível " + id + "', " + ativo + ")");
            return id;
        }

        /// <summary>
        /// Media names are derived from the id, so for id 42 the asserts can expect audio42.mp3 and
        /// video42.mp4.
        /// </summary>
        private static long gravacao(string titulo, long idNivel, int ativo = 1)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_MEMO_RECORDING (ID_MEMO_RECORDING, DS_TITULO, DS_INTRO, DS_AUDIO, DS_VIDEO, ID_NIVEL, ID_SITUACAO, FL_ATIVO, DT_INCL) VALUES ("
                + id + ", '" + titulo + "', 'Intro " + id + "', 'audio" + id + ".mp3', 'video" + id + ".mp4', " + idNivel + ", 1, " + ativo + ", NOW())");
            return id;
        }

        [Fact]
        public void ordering_and_level_lists_offer_the_sorts_and_only_active_levels()
        {
            long ativo = nivel(1), inativo = nivel(0);

            recording r = new recording();
            // The sort list holds exactly these four values, in this order.
            Assert.Equal(new[] { "DS_NIVEL asc", "DS_NIVEL desc", "DS_TITULO asc", "DS_TITULO desc" }, r.selectlistOrdenacao().Select(s => s.value));
            WISESelect niveis = r.selectlistNivel();
            // Level options use the level id as value and its name as text, and the level with
            // FL_ATIVO 0 must not appear.
            Assert.Contains(niveis, s => s.value == ativo.ToString() && s.text == "Nível " + ativo);
            Assert.DoesNotContain(niveis, s => s.value == inativo.ToString());
        }

        [Fact]
        public void listar_and_alterar_corrigir_get_one_recording_with_its_media_and_level_name()
        {
            long n = nivel();
            long id = gravacao("Gravação " + n, n);

            recording r = new recording();
            tb_recording um = r.listar(id);
            Assert.Equal("Gravação " + n, um.DS_TITULO);
            Assert.Equal("audio" + id + ".mp3", um.DS_AUDIO);
            Assert.Equal("video" + id + ".mp4", um.DS_VIDEO);
            // DS_NIVEL is not a column of the recording row; it comes from the level the
            // recording's ID_NIVEL points to.
            Assert.Equal("Nível " + n, um.DS_NIVEL);
            Assert.Equal(id, r.alterar_corrigir(id).ID_MEMO_RECORDING);
            // An id with no recording gives null instead of throwing.
            Assert.Null(r.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_pages_the_recordings_matching_a_title_and_only_takes_a_known_sort()
        {
            long n = nivel();
            string titulo = "Paginado " + n;
            long a = gravacao(titulo + " A", n), b = gravacao(titulo + " B", n), c = gravacao(titulo + " C", n);

            recording r = new recording();
            // Sorting by title descending gives C, B, A, and starting at the second row yields B
            // then A.
            WISELista<tb_recording> pagina = r.listar(new WISEPaginacao() { primeiro = 2 }, new WISEFiltro() { ordenacao = "DS_TITULO desc" }, new tb_recording() { DS_TITULO = titulo });
            Assert.Equal(new long?[] { b, a }, pagina.list.Select(x => x.ID_MEMO_RECORDING));
            // The page runs from row 2 to row 3 of a total of 3, with 2 rows on it.
            Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });
            Assert.NotNull(pagina.listOrdenacao);

            // A sort on another column falls back to the title ascending; without paging it is one page.
            WISELista<tb_recording> todos = r.listar(null, new WISEFiltro() { ordenacao = "ID_MEMO_RECORDING desc" }, new tb_recording() { DS_TITULO = titulo });
            Assert.Equal(new long?[] { a, b, c }, todos.list.Select(x => x.ID_MEMO_RECORDING));
            // With null paging, all three rows come back on one page numbered 1 to 3.
            Assert.Equal(new[] { 1, 3, 3, 3 }, new[] { todos.paginacao.primeiro, todos.paginacao.ultimo, todos.paginacao.quantidade, todos.paginacao.total });
        }

        [Fact]
        public void listar_narrows_by_level_name_and_active_flag()
        {
            long n = nivel(), outro = nivel();
            string titulo = "Filtrado " + n;
            long ativo = gravacao(titulo + " A", n, 1), inativo = gravacao(titulo + " B", n, 0);
            // C shares the title but belongs to another level, so the level-name filter must drop
            // it.
            gravacao(titulo + " C", outro);

            recording r = new recording();
            // With FL_ATIVO left null, active and inactive recordings both match.
            Assert.Equal(new long?[] { ativo, inativo }, r.listar(null, null, new tb_recording() { DS_TITULO = titulo, DS_NIVEL = "Nível " + n }).list.Select(x => x.ID_MEMO_RECORDING));
            Assert.Equal(new long?[] { ativo }, r.listar(null, null, new tb_recording() { DS_TITULO = titulo, DS_NIVEL = "Nível " + n, FL_ATIVO = 1 }).list.Select(x => x.ID_MEMO_RECORDING));
        }
    

        [Fact]
        public void salvar_inserts_then_changes_a_recording()
        {
            recording r = new recording();
            // A session is set before salvar, as every test here that saves does.
            r.setsessao(seg_sessaoTests.admin());
            long n = nivel();
            // Without ID_MEMO_RECORDING, salvar inserts a row and returns its new id.
            long id = r.salvar(new tb_recording() { ID_NIVEL = n, DS_TITULO = "Gravação", DS_AUDIO = "a.mp3", ID_SITUACAO = 1 });
            Assert.Equal("a.mp3", r.listar(id).DS_AUDIO);

            // Passing the id back updates that same row, which the changed DS_AUDIO read next
            // confirms.
            r.salvar(new tb_recording() { ID_MEMO_RECORDING = id, ID_NIVEL = n, DS_TITULO = "Gravação", DS_AUDIO = "b.mp3", ID_SITUACAO = 1 });
            Assert.Equal("b.mp3", r.listar(id).DS_AUDIO);
        }
    }
}
