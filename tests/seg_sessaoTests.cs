/*
 * Tests seg_sessao sign-in: password login, resuming a session by passport, impersonation and the
 * permission-filtered menu. They rely on the administrator account admin/admin, user 1 of domain
 * 1. admin() is also the helper that other test classes call to get a session for setsessao.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class seg_sessaoTests
    {
        /// <summary>
        /// A session of the first administrator (README), as the host opens one.
        /// </summary>
        public static tb_seg_sessao admin()
        {
            // Each call opens a new session. The fourth argument is 1 here; with 2 the same
            // credentials get no session, as checked below.
            return new seg_sessao().login("admin", "admin", "127.0.0.1", 1, 0, 0);
        }

        [Fact]
        public void login_opens_a_session_and_a_wrong_password_opens_none()
        {
            tb_seg_sessao sessao = admin();
            // The passport is the key that login2 later takes to find the session again.
            Assert.False(string.IsNullOrEmpty(sessao.ID_PASSAPORTE));
            Assert.Equal(1L, sessao.ID_USUARIO);
            Assert.Equal(1L, sessao.ID_DOMINIO);
            Assert.True(sessao.FL_ADMINISTRATOR);

            // A wrong password, or 2 in the fourth argument, makes login return null rather than
            // throw.
            Assert.Null(new seg_sessao().login("admin", "errada", "127.0.0.1", 1, 0, 0));
            Assert.Null(new seg_sessao().login("admin", "admin", "127.0.0.1", 2, 0, 0));
        }

        [Fact]
        public void login2_takes_up_the_session_of_a_passport()
        {
            tb_seg_sessao sessao = admin();
            // The last argument is stored as DS_JSON on the resumed session's own row, checked by
            // reading TB_SEG_SESSAO directly.
            tb_seg_sessao retomada = new seg_sessao().login2(sessao.ID_PASSAPORTE, "127.0.0.1", 0, 0, "{\"app\":1}");
            Assert.Equal(sessao.ID_PASSAPORTE, retomada.ID_PASSAPORTE);
            Assert.Equal(sessao.ID_USUARIO, retomada.ID_USUARIO);
            Assert.Equal("{\"app\":1}", Banco.sql("SELECT DS_JSON FROM TB_SEG_SESSAO WHERE ID_PASSAPORTE = '" + sessao.ID_PASSAPORTE + "'").Rows[0][0]);

            // A passport with no session gives null.
            Assert.Null(new seg_sessao().login2("nenhum", "127.0.0.1", 0, 0, ""));
        }

        [Fact]
        public void impersonate_opens_a_session_as_the_other_user()
        {
            long id = Banco.novoId();
            // The target user is active in domain 1 and needs no password for impersonation.
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, ID_DOMINIO, DS_NOME, CD_LOGIN, ID_SITUACAO) VALUES (" + id + ", 1, 'Outro', 'outro" + id + "', 1)");

            tb_seg_sessao sessao = new seg_sessao().impersonate("admin", "outro" + id, "127.0.0.1");
            Assert.Equal(id, sessao.ID_USUARIO);
            // The impersonated session gets its own passport, different from a session admin
            // opens.
            Assert.NotEqual(admin().ID_PASSAPORTE, sessao.ID_PASSAPORTE);
        }

        [Fact]
        public void getMenu_gives_the_entries_the_user_may_consult()
        {
            long usuario = Banco.novoId(), permissao = Banco.novoId(), livre = Banco.novoId(), permitido = Banco.novoId(), negado = Banco.novoId();
            // The password is stored as SHA2 of "s" with 256 bits, and login with "s" is then
            // expected to succeed.
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, ID_DOMINIO, DS_NOME, CD_LOGIN, ID_SITUACAO, DS_SENHA) VALUES (" + usuario + ", 1, 'Menu', 'menu" + usuario + "', 1, SHA2('s', 256))");
            Banco.sql("INSERT INTO TB_SEG_PERMISSAO (ID_PERMISSAO, DS_PERMISSAO) VALUES (" + permissao + ", 'P')");
            Banco.sql("INSERT INTO TB_SEG_USUARIO_PERMISSAO (ID_USUARIO, ID_PERMISSAO, FL_CONSULTAR) VALUES (" + usuario + ", " + permissao + ", 1)");
            // Three entries: one with no permission, one whose permission the user may consult,
            // and one tied to a permission no one holds.
            Banco.sql("INSERT INTO TB_SEG_MENU (ID_MENU, DS_MENU, NR_ORDEM, ID_PERMISSAO) VALUES (" + livre + ", 'Livre', 1, NULL), (" + permitido + ", 'Permitido', 2, " + permissao + "), (" + negado + ", 'Negado', 3, " + Banco.novoId() + ")");

            tb_seg_sessao sessao = new seg_sessao().login("menu" + usuario, "s", "127.0.0.1", 1, 0, 0);
            var menu = new seg_sessao().getMenu(sessao).Select(m => m.ID_MENU).ToList();
            Assert.Contains(livre, menu);
            Assert.Contains(permitido, menu);
            Assert.DoesNotContain(negado, menu);
            // The administrator also gets the entry the plain user is denied.
            Assert.Contains(negado, new seg_sessao().getMenu(admin()).Select(m => m.ID_MENU));
        }
    }
}
