/*
 * Exercises the aluno business class against the database: pick lists read from the access tables,
 * search and paging through listar, notification keys, a student's classes, app login and
 * registration, and saving. Each test inserts its own rows with ids from Banco.novoId and then
 * either narrows by a name or id only it uses or checks with Contains, so rows left by other tests
 * or runs don't upset the asserts. Tests that log in, register or save first set the admin session
 * from seg_sessaoTests.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class alunoTests
    {
        [Fact]
        public void pick_lists_read_languages_levels_and_classes()
        {
            long idioma = Banco.novoId(), nivel = Banco.novoId(), turma = Banco.novoId();
            // The three rows form a chain: the level's IDIOMA points at the language and the
            // class's NIVEL at the level, with class STATUS 'N'.
            Banco.sql("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (" + idioma + ", 'Inglês " + idioma + "')");
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, IDIOMA) VALUES (" + nivel + ", 'Nível " + nivel + "', " + idioma + ")");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, STATUS) VALUES (" + turma + ", 'Turma " + turma + "', " + nivel + ", 'N')");

            aluno a = new aluno();
            Assert.Contains(a.selectlistAccess("IDIOMA"), s => s.value == idioma.ToString() && s.text == "Inglês " + idioma);
            // NIVEL values join language and level ids with an underscore, e.g. ids 5000 and 6000
            // give "5000_6000"; with null all three ids are joined and the class description is
            // the text.
            Assert.Contains(a.selectlistAccess("NIVEL"), s => s.value == idioma + "_" + nivel);
            Assert.Contains(a.selectlistAccess("NIVEL2"), s => s.value == nivel.ToString());
            Assert.Contains(a.selectlistAccess("TURMA2"), s => s.value == turma.ToString());
            Assert.Contains(a.selectlistAccess(null), s => s.value == idioma + "_" + nivel + "_" + turma && s.text == "Turma " + turma);
            // The level id is cast to int, which Banco's ids fit; since the level is new, this
            // class is expected to be its only one.
            Assert.Equal(new[] { turma.ToString() }, a.turmaListNivalwise((int)nivel).Select(s => s.value));
            Assert.Contains(a.selectlistCurso(), s => s.value == turma.ToString());
            Assert.Contains(a.selectlistSituacao(), s => s.value == "1");
        }

        /// <summary>
        /// Gives the ids in list order, so Assert.Equal on them also checks the ordering.
        /// </summary>
        private static long?[] ids(WISELista<tb_aluno> lista)
        {
            return lista.list.Select(x => x.ID_ALUNO).ToArray();
        }

        [Fact]
        public void listar_searches_and_pages_students_and_gets_one_with_its_class()
        {
            long idioma = Banco.novoId(), nivel = Banco.novoId(), turma = Banco.novoId(), a1 = Banco.novoId(), a2 = Banco.novoId();
            string nome = "Aluno " + a1;
            Banco.sql("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (" + idioma + ", 'Idioma " + idioma + "')");
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, IDIOMA) VALUES (" + nivel + ", 'Nível " + nivel + "', " + idioma + ")");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, PEC, STATUS) VALUES (" + turma + ", 'Turma " + turma + "', " + nivel + ", 'PEC', 'N')");
            // Both names start with the same id-based prefix; a1 ends " B" and a2 " A", so the
            // default name-ascending order puts a2 first, and a2 has situation 2 and no class.
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ID_SITUACAO, ACCESS_TURMA) VALUES (" + a1 + ", '" + nome + " B', 1, " + turma + "), (" + a2 + ", '" + nome + " A', 2, NULL)");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + a1 + ", " + turma + ")");

            aluno a = new aluno();
            // Paging from row 1 is expected to report first row 1, last row 2, 2 rows on the page
            // and 2 in total.
            WISELista<tb_aluno> lista = a.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_aluno() { DS_NOME = nome });
            Assert.Equal(new long?[] { a2, a1 }, ids(lista));
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { lista.paginacao.primeiro, lista.paginacao.ultimo, lista.paginacao.quantidade, lista.paginacao.total });

            tb_aluno um = a.listar(a1);
            Assert.Equal(nome + " B", um.DS_NOME);
            // Situation 1 is expected to read back as the text "ATIVO", and the class, level and
            // language descriptions come through the class link.
            Assert.Equal("ATIVO", um.DS_SITUACAO);
            Assert.Equal(new[] { "Turma " + turma, "Nível " + nivel, "Idioma " + idioma }, new[] { um.DESCRICAO_TURMA, um.DESCRICAO_NIVEL, um.DESCRICAO_IDIOMA });
            // A class with STATUS 'N' counts as active, matching listarTurmas below, which drops
            // the 'S' class.
            Assert.True(um.FL_ATIVO_TURMA);
            // An unused id gives null rather than an empty student.
            Assert.Null(a.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_orders_by_an_offered_option_only_and_pages_from_the_row_asked()
        {
            long a1 = Banco.novoId(), a2 = Banco.novoId(), a3 = Banco.novoId();
            string nome = "Aluno " + a1;
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + a1 + ", '" + nome + " A'), (" + a2 + ", '" + nome + " B'), (" + a3 + ", '" + nome + " C')");

            aluno a = new aluno();
            // Descending by name gives C, B, A; starting from row 2 skips a3, leaving a2 then a1,
            // with paging 2, 3, 2, 3 for first, last, page size and total.
            WISELista<tb_aluno> pagina = a.listar(new WISEPaginacao() { primeiro = 2 }, new WISEFiltro() { ordenacao = "DS_NOME desc" }, new tb_aluno() { DS_NOME = nome });
            Assert.Equal(new long?[] { a2, a1 }, ids(pagina));
            Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });

            // An ordering not offered by selectlistOrdenacao falls back to name ascending.
            Assert.Equal(new long?[] { a1, a2, a3 }, ids(a.listar(null, new WISEFiltro() { ordenacao = "ID_ALUNO desc" }, new tb_aluno() { DS_NOME = nome })));
        }

        [Fact]
        public void listar_narrows_by_enrolment_codes_class_situation_and_birthday()
        {
            long turma = Banco.novoId(), a1 = Banco.novoId(), a2 = Banco.novoId(), a3 = Banco.novoId();
            string nome = "Aluno " + a1;
            // a1 has a user, the class and a 15 March birthday; a2 has no user and a December
            // birthday; a3 has a user, no class and a 20 March birthday.
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, CD_MATRICULA, ID_USUARIO, ACCESS_TURMA, DATANASCIMENTO) VALUES "
                + "(" + a1 + ", '" + nome + " A', 'M" + a1 + "', 5, " + turma + ", '2010-03-15'), "
                + "(" + a2 + ", '" + nome + " B', 'M" + a2 + "', NULL, NULL, '2011-12-02'), "
                + "(" + a3 + ", '" + nome + " C', 'M" + a3 + "', 6, NULL, '2012-03-20')");

            aluno a = new aluno();
            // Several enrolment codes can be given in one field, separated by ";;", and no name
            // filter is needed for this one.
            Assert.Equal(new long?[] { a1, a2 }, ids(a.listar(null, null, new tb_aluno() { CD_MATRICULA = "M" + a1 + ";;M" + a2 })));
            // Only a1 has the class, so the class filter leaves just it.
            Assert.Equal(new long?[] { a1 }, ids(a.listar(null, null, new tb_aluno() { DS_NOME = nome, ACCESS_TURMA = turma })));
            // Situation 1 is every student with a user and 3 every student without one.
            Assert.Equal(new long?[] { a1, a3 }, ids(a.listar(null, null, new tb_aluno() { DS_NOME = nome, ID_SITUACAO = 1 })));
            Assert.Equal(new long?[] { a2 }, ids(a.listar(null, null, new tb_aluno() { DS_NOME = nome, ID_SITUACAO = 3 })));
            // The birthday window runs from day 10 to day 16 of March whatever the year, so 15
            // March (a1) is in and 20 March (a3) is out.
            Assert.Equal(new long?[] { a1 }, ids(a.listar(null, null, new tb_aluno() { DS_NOME = nome, dia1 = 10, mes1 = 3, dia2 = 16, mes2 = 3 })));
        }

        [Fact]
        public void getUpdates_lists_each_notification_then_its_sent_and_received_messages()
        {
            long aluno = Banco.novoId(), outro = Banco.novoId(), n1 = Banco.novoId(), n2 = Banco.novoId(), m1 = Banco.novoId(), m2 = Banco.novoId(), m3 = Banco.novoId();
            // n1 is linked to this student and to another one, n2 to this student only; m1 is sent
            // (FL_USUARIO 1), m2 received (0), and m3 belongs to the other student and must not
            // appear.
            Banco.sql("INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO) VALUES (" + n1 + ", " + aluno + "), (" + n2 + ", " + aluno + "), (" + n1 + ", " + outro + ")");
            Banco.sql("INSERT INTO TB_NOTIFICA_MSG (ID_MENSAGEM, ID_NOTIFICACAO, ID_ALUNO, FL_USUARIO) VALUES ("
                + m1 + ", " + n1 + ", " + aluno + ", 1), (" + m2 + ", " + n1 + ", " + aluno + ", 0), (" + m3 + ", " + n1 + ", " + outro + ", 1)");

            // Keys are "N" plus the notification id, each followed by its messages as "_S" plus
            // the id when FL_USUARIO is 1 and "_R" when it is 0.
            Assert.Equal(new[] { "N" + n1, "N" + n1 + "_S" + m1, "N" + n1 + "_R" + m2, "N" + n2 }, new aluno().getUpdates(aluno));
        }

        [Fact]
        public void listarTurmas_gives_a_students_active_classes()
        {
            long aluno = Banco.novoId(), ativa = Banco.novoId(), encerrada = Banco.novoId(), professor = Banco.novoId();
            // Both classes share the professor; only STATUS differs, 'N' for the open one and 'S'
            // for the closed one.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, PEC, STATUS, ID_PROFESSOR) VALUES (" + ativa + ", 'Turma " + ativa + "', 'PEC', 'N', " + professor + "), (" + encerrada + ", 'Turma " + encerrada + "', 'PEC', 'S', " + professor + ")");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + ativa + "), (" + aluno + ", " + encerrada + ")");

            // Assert.Single fails unless exactly one class comes back, so the 'S' class must be
            // dropped.
            tb_turma t = Assert.Single(new aluno().listarTurmas(aluno));
            Assert.Equal(ativa, t.CODIGO);
            Assert.Equal("Turma " + ativa, t.DESCRICAO);
            Assert.Equal(professor, t.ID_PROFESSOR);
        }
    

        [Fact]
        public void the_app_logs_a_student_in_on_its_device()
        {
            long aluno = Banco.novoId(), usuario = Banco.novoId(), dispositivo = Banco.novoId();
            // The user has domain 1 and situation 1 and is linked to the student through
            // ID_USUARIO.
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, ID_DOMINIO, DS_NOME, CD_LOGIN, ID_SITUACAO) VALUES (" + usuario + ", 1, 'U', 'u" + usuario + "', 1)");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ID_USUARIO) VALUES (" + aluno + ", 'Aluno " + aluno + "', " + usuario + ")");
            Banco.sql("INSERT INTO TB_DISPOSITIVO (ID_DISPOSITIVO, DEV_UUID) VALUES (" + dispositivo + ", 'x')");
            aluno a = new aluno();
            a.setsessao(seg_sessaoTests.admin());

            // Login by user id is expected to find the student and to store the device id on its
            // row, checked by the next query.
            Assert.Equal(aluno, a.login(usuario, dispositivo, DateTime.Now).ID_ALUNO);
            Assert.Equal(dispositivo, Convert.ToInt64(Banco.sql("SELECT ID_DISPOSITIVO FROM TB_ALUNO WHERE ID_ALUNO = " + aluno).Rows[0][0]));
            // An unknown user id gives null.
            Assert.Null(a.login(Banco.novoId(), dispositivo, DateTime.Now));
        }

        [Fact]
        public void registering_with_the_site_password_gives_a_login_and_update_lingua_changes_the_language()
        {
            long aluno = Banco.novoId(), outro = Banco.novoId();
            // Both students hold the MD5 of the site password "site".
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, DS_SENHA_MD5) VALUES (" + aluno + ", 'Aluno', MD5('site')), (" + outro + ", 'Outro', MD5('site'))");
            aluno a = new aluno();
            a.setsessao(seg_sessaoTests.admin());

            // A wrong site password gives null; the right one gives the student and creates a
            // login from the e-mail and the app password.
            Assert.Null(a.register_aluno((int)aluno, "errada", "a" + aluno + "@x", "app", 0));
            Assert.Equal(aluno, a.register_aluno((int)aluno, "site", "a" + aluno + "@x", "app", 0).ID_ALUNO);
            // seg_sessao.login is expected to accept that new e-mail and "app", and its user id
            // then logs the student in with device 0.
            Assert.Equal(aluno, a.login(new seg_sessao().login("a" + aluno + "@x", "app", "127.0.0.1", 1, 0, 0).ID_USUARIO.Value, 0, DateTime.Now).ID_ALUNO);

            // register also takes a language, stored in DS_LINGUA as checked next.
            Assert.Equal("o" + outro + "@x", a.register((int)outro, "site", "o" + outro + "@x", "app", 0, "en").DS_EMAIL);
            Assert.Equal("en", Banco.sql("SELECT DS_LINGUA FROM TB_ALUNO WHERE ID_ALUNO = " + outro).Rows[0][0]);
            // update_lingua overwrites the stored language, here from "en" to "pt".
            a.update_lingua(outro, "pt");
            Assert.Equal("pt", Banco.sql("SELECT DS_LINGUA FROM TB_ALUNO WHERE ID_ALUNO = " + outro).Rows[0][0]);
        }
    

        [Fact]
        public void salvar_inserts_then_changes_a_student()
        {
            aluno a = new aluno();
            a.setsessao(seg_sessaoTests.admin());
            string nome = "Novo " + Banco.novoId();
            // With no ID_ALUNO the save inserts and returns the id the database gives; Banco
            // spaces its own ids by 1000 so such ids don't meet them.
            long id = a.salvar(new tb_aluno() { DS_NOME = nome, CD_MATRICULA = "M1", ID_SITUACAO = 1, FL_TIPOMATRICULA = 1 });
            Assert.Equal(nome, a.listar(id).DS_NOME);

            // With an id the save updates that row and returns the same id; ID_SITUACAO is read
            // back as the long 3.
            Assert.Equal(id, a.salvar(new tb_aluno() { ID_ALUNO = id, DS_NOME = nome + " mudado", CD_MATRICULA = "M2", ID_SITUACAO = 3 }));
            tb_aluno salvo = a.listar(id);
            Assert.Equal(new object[] { nome + " mudado", "M2", 3L }, new object[] { salvo.DS_NOME, salvo.CD_MATRICULA, salvo.ID_SITUACAO });
        }
    }
}
