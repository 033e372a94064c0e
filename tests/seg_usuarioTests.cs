/*
 * Tests seg_usuario: pick lists, search and paging within the session's domain, saving users, and
 * password change, reset and mailing. Most tests use a fresh domain id and a session built by
 * naSessao without logging in. Listing therefore sees only the users created in that test. The
 * saving and password tests instead use the real administrator session, and then check the results
 * by logging in through seg_sessao.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class seg_usuarioTests
    {
        /// <summary>
        /// Names and logins are derived from the id: for id 7, "Nome 7" and "login7".
        /// </summary>
        private static void usuario(long id, long dominio, int situacao = 1, int comercial = 0)
        {
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, ID_DOMINIO, DS_NOME, CD_LOGIN, ID_SITUACAO, FL_COMERCIAL) VALUES ("
                + id + ", " + dominio + ", 'Nome " + id + "', 'login" + id + "', " + situacao + ", " + comercial + ")");
        }

        /// <summary>
        /// The session has only a domain and a passport; no login backs it, but it is enough for
        /// the domain-scoped reads.
        /// </summary>
        private static seg_usuario naSessao(long dominio)
        {
            seg_usuario u = new seg_usuario();
            u.setsessao(new tb_seg_sessao() { ID_DOMINIO = dominio, ID_PASSAPORTE = "teste" });
            return u;
        }

        private static long?[] ids(WISELista<tb_seg_usuario> l)
        {
            return l.list.Select(x => x.ID_USUARIO).ToArray();
        }

        [Fact]
        public void pick_lists_read_the_users_of_the_session_domain_and_the_situations()
        {
            long dominio = Banco.novoId(), a = Banco.novoId();
            usuario(a, dominio);

            seg_usuario u = naSessao(dominio);
            // The fresh domain holds only a, so the list has exactly one option.
            Assert.Equal(new[] { a + "|Nome " + a }, u.selectlist().Select(s => s.value + "|" + s.text));
            Assert.Contains(u.selectlistUsuarioSituacao(), s => s.value == "1" && s.text == "ATIVO");
            Assert.Contains(u.selectlistUsuarioSituacao(), s => s.value == "2" && s.text == "INATIVO");
        }

        [Fact]
        public void listar_searches_and_pages_users_by_name_and_gets_one_of_any_domain()
        {
            long dominio = Banco.novoId(), a = Banco.novoId(), b = Banco.novoId(), c = Banco.novoId(), outro = Banco.novoId();
            usuario(a, dominio);
            usuario(b, dominio);
            usuario(c, dominio);
            usuario(outro, Banco.novoId(), situacao: 2);

            seg_usuario u = naSessao(dominio);
            // "Nome" matches all three users, and starting at the second row gives b and c in the
            // default order.
            WISELista<tb_seg_usuario> pagina = u.listar(new WISEPaginacao() { primeiro = 2 }, null, new tb_seg_usuario() { DS_NOME = "Nome" });
            Assert.Equal(new long?[] { b, c }, ids(pagina));
            // The page covers rows 2 to 3 of 3, with 2 on it.
            Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });
            // The user listing offers six sort choices.
            Assert.Equal(6, pagina.listOrdenacao.Count);

            // Fetching by id is not confined to the session's domain: outro lives in another
            // domain and is still found.
            tb_seg_usuario um = u.listar(outro);
            Assert.Equal("Nome " + outro, um.DS_NOME);
            Assert.Equal("login" + outro, um.CD_LOGIN);
            // DS_SITUACAO is the text for situation 2, the same INATIVO as the pick list.
            Assert.Equal("INATIVO", um.DS_SITUACAO);
            Assert.Null(u.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_keeps_to_the_session_domain_narrows_by_the_sample_and_orders_by_a_listed_choice()
        {
            long dominio = Banco.novoId(), a = Banco.novoId(), b = Banco.novoId();
            usuario(a, dominio, situacao: 1);
            usuario(b, dominio, situacao: 2, comercial: 1);
            usuario(Banco.novoId(), Banco.novoId());

            seg_usuario u = naSessao(dominio);
            // With no arguments the whole domain comes back as one page; the user in another
            // domain is left out.
            WISELista<tb_seg_usuario> todos = u.listar();
            Assert.Equal(new long?[] { a, b }, ids(todos));
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { todos.paginacao.primeiro, todos.paginacao.ultimo, todos.paginacao.quantidade, todos.paginacao.total });

            Assert.Equal(new long?[] { b }, ids(u.listar(null, null, new tb_seg_usuario() { ID_SITUACAO = 2 })));
            // A situation of 0 applies no situation filter.
            Assert.Equal(new long?[] { a, b }, ids(u.listar(null, null, new tb_seg_usuario() { ID_SITUACAO = 0 })));
            Assert.Equal(new long?[] { a }, ids(u.listar(null, null, new tb_seg_usuario() { CD_LOGIN = "login" + a })));
            // FL_COMERCIAL true matches the row stored with 1.
            Assert.Equal(new long?[] { b }, ids(u.listar(null, null, new tb_seg_usuario() { FL_COMERCIAL = true })));

            Assert.Equal(new long?[] { b, a }, ids(u.listar(null, new WISEFiltro() { ordenacao = "DS_NOME desc" })));
            // ID_USUARIO desc is not one of the offered sorts, so the default order a, b is kept.
            Assert.Equal(new long?[] { a, b }, ids(u.listar(null, new WISEFiltro() { ordenacao = "ID_USUARIO desc" })));
        }
    

        [Fact]
        public void salvar_a_new_user_gives_it_the_reset_password_and_a_change_is_kept()
        {
            seg_usuario u = new seg_usuario();
            u.setsessao(seg_sessaoTests.admin());
            string login = "novo" + Banco.novoId();
            // Without an id this inserts. The CPF text loses its punctuation to be stored as
            // 12345678901, the domain is taken from the admin session (1), and the password
            // becomes 1234.
            long id = u.salvar(new tb_seg_usuario() { DS_NOME = "Novo", CD_LOGIN = login, CD_CPF_TEXT = "123.456.789-01", ID_SITUACAO = 1, DS_EMAIL = login + "@escola" });

            tb_seg_usuario salvo = u.listar(id);
            Assert.Equal(login, salvo.CD_LOGIN);
            Assert.Equal(12345678901L, salvo.CD_CPF);
            Assert.Equal(1L, salvo.ID_DOMINIO);
            Assert.NotNull(new seg_sessao().login(login, "1234", "127.0.0.1", 1, 0, 0));

            // Passing the id updates the row, including situation and the administrator flag.
            u.salvar(new tb_seg_usuario() { ID_USUARIO = id, DS_NOME = "Mudado", CD_LOGIN = login, ID_SITUACAO = 2, FL_ADMINISTRATOR = true });
            salvo = u.listar(id);
            Assert.Equal("Mudado", salvo.DS_NOME);
            Assert.Equal(2L, salvo.ID_SITUACAO);
            Assert.True(salvo.FL_ADMINISTRATOR);
        }

        [Fact]
        public void trocarsenha_and_resetarsenha_change_the_password_that_logs_in()
        {
            seg_usuario u = new seg_usuario();
            u.setsessao(seg_sessaoTests.admin());
            string login = "senha" + Banco.novoId();
            long id = u.salvar(new tb_seg_usuario() { DS_NOME = "Senha", CD_LOGIN = login, ID_SITUACAO = 1 });

            // A wrong current password returns false and leaves 1234 in place, which the next call
            // relies on.
            Assert.False(u.trocarsenha(id, "errada", "outra"));
            u.trocarsenha(id, "1234", "nova");
            Assert.Null(new seg_sessao().login(login, "1234", "127.0.0.1", 1, 0, 0));
            // After a user's own change the session no longer asks for a password change.
            Assert.False(new seg_sessao().login(login, "nova", "127.0.0.1", 1, 0, 0).FL_TROCARSENHA);

            u.resetarsenha(id);
            // Reset brings back 1234 and sets FL_TROCARSENHA, so the next login asks for a change.
            Assert.True(new seg_sessao().login(login, "1234", "127.0.0.1", 1, 0, 0).FL_TROCARSENHA);
        }
    

        [Fact]
        public void enviarsenha_mails_the_user_a_new_password_that_logs_in()
        {
            // Mail is expected as files in this directory, which must exist first. Listing it
            // before and after the send picks out the one new message.
            System.IO.Directory.CreateDirectory("/tmp/fentera-mail");
            seg_usuario u = new seg_usuario();
            u.setsessao(seg_sessaoTests.admin());
            string login = "mail" + Banco.novoId();
            long id = u.salvar(new tb_seg_usuario() { DS_NOME = "Mail", CD_LOGIN = login, ID_SITUACAO = 1, DS_EMAIL = login + "@escola.local" });
            // Changing the password first shows that the mailed 1234 comes from a reset, not the
            // initial one.
            u.trocarsenha(id, "1234", "outra");
            var antes = System.IO.Directory.GetFiles("/tmp/fentera-mail");

            u.enviarsenha(id, 1);
            string mensagem = System.IO.File.ReadAllText(System.IO.Directory.GetFiles("/tmp/fentera-mail").Except(antes).Single());
            Assert.Contains("To: " + login + "@escola.local", mensagem);
            Assert.Contains("1234", mensagem);
            Assert.NotNull(new seg_sessao().login(login, "1234", "127.0.0.1", 1, 0, 0));

            long semEmail = u.salvar(new tb_seg_usuario() { DS_NOME = "Sem e-mail", CD_LOGIN = login + "s", ID_SITUACAO = 1 });
            u.trocarsenha(semEmail, "1234", "outra");
            // A user without an e-mail makes enviarsenha throw, and the password is expected to
            // stay unchanged.
            Assert.ThrowsAny<System.Exception>(() => u.enviarsenha(semEmail, 1));
            Assert.NotNull(new seg_sessao().login(login + "s", "outra", "127.0.0.1", 1, 0, 0));
        }
    }
}
