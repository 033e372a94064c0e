/*
 * Tests the professor class: the situation pick list, and a search that pages teachers by name,
 * enrolment codes and situation in a chosen order. It also covers a single lookup with its
 * situation text, registrar creating a login for a teacher, and salvar for insert and update.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class professorTests
    {
        /// <summary>
        /// Reduces a page to its teacher ids in order, for comparison with expected sequences.
        /// </summary>
        private static long?[] ids(WISELista<tb_professor> lista)
        {
            return lista.list.Select(p => p.ID_PROFESSOR).ToArray();
        }

        [Fact]
        public void selectlistSituacao_reads_the_teacher_situations()
        {
            long situacao = Banco.novoId();
            Banco.sql("INSERT INTO TB_PROFESSOR_SIT (ID_SITUACAO, DS_SITUACAO) VALUES (" + situacao + ", 'Situação " + situacao + "')");

            // Values are the situation ids as strings, and the texts are their descriptions.
            Assert.Contains(new professor().selectlistSituacao(), s => s.value == situacao.ToString() && s.text == "Situação " + situacao);
        }

        [Fact]
        public void listar_searches_and_pages_teachers_and_gets_one_with_its_situation()
        {
            long p1 = Banco.novoId(), p2 = Banco.novoId();
            string nome = "Professor " + p1;
            // The names share one prefix and differ by suffix, so a search for the prefix finds
            // both.
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME, CD_MATRICULA, ID_SITUACAO, FL_COORDENADOR) VALUES ("
                + p1 + ", '" + nome + " B', 'P" + p1 + "', 1, 1), (" + p2 + ", '" + nome + " A', 'P" + p2 + "', 2, 0)");

            professor n = new professor();
            WISELista<tb_professor> lista = n.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_professor() { DS_NOME = nome });
            // Name search matches the prefix, and the default order puts the 'A' name first, so p2
            // leads.
            Assert.Equal(new long?[] { p2, p1 }, ids(lista));
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { lista.paginacao.primeiro, lista.paginacao.ultimo, lista.paginacao.quantidade, lista.paginacao.total });

            tb_professor um = n.listar(p1);
            Assert.Equal(nome + " B", um.DS_NOME);
            // Situation 1 reads back as ATIVO.
            Assert.Equal("ATIVO", um.DS_SITUACAO);
            Assert.True(um.FL_COORDENADOR);
            // An unknown id gives null.
            Assert.Null(n.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_narrows_by_enrolment_codes_and_situation_and_orders_as_asked()
        {
            long p1 = Banco.novoId(), p2 = Banco.novoId(), p3 = Banco.novoId();
            string nome = "Professor " + p1;
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME, CD_MATRICULA, ID_SITUACAO) VALUES ("
                + p1 + ", '" + nome + " A', 'P" + p1 + "', 1), (" + p2 + ", '" + nome + " B', 'P" + p2 + "', 2), (" + p3 + ", '" + nome + " C', 'P" + p3 + "', 1)");

            professor n = new professor();
            // Codes are separated by ';', and the empty entry between the two is skipped.
            Assert.Equal(new long?[] { p1, p2 }, ids(n.listar(null, null, new tb_professor() { CD_MATRICULA = "P" + p1 + ";;P" + p2 })));
            // Name and situation combine, which drops p2 in situation 2.
            Assert.Equal(new long?[] { p1, p3 }, ids(n.listar(null, null, new tb_professor() { DS_NOME = nome, ID_SITUACAO = 1 })));
            // ordenacao takes a column and a direction, here reversing the name order.
            Assert.Equal(new long?[] { p3, p2, p1 }, ids(n.listar(null, new WISEFiltro() { ordenacao = "DS_NOME desc" }, new tb_professor() { DS_NOME = nome })));
        }
    

        [Fact]
        public void registrar_gives_a_teacher_a_login_and_salvar_changes_the_coordinator_flag()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME, DS_EMAIL, ID_SITUACAO) VALUES (" + id + ", 'Prof " + id + "', 'p" + id + "@x', 1)");
            professor p = new professor();
            p.setsessao(seg_sessaoTests.admin());

            // registrar returns the new user id and stores it on the teacher as ID_USUARIO.
            long usuario = p.registrar((int)id);
            Assert.Equal(usuario, p.listar(id).ID_USUARIO);
            // The login uses the teacher's email and the password passed here, and resolves to
            // that same user.
            Assert.Equal(usuario, new seg_sessao().login("p" + id + "@x", "1234", "127.0.0.1", 1, 0, 0).ID_USUARIO);

            // Passing only the id and the flag updates FL_COORDENADOR on the existing row.
            p.salvar(new tb_professor() { ID_PROFESSOR = id, FL_COORDENADOR = true });
            Assert.True(p.listar(id).FL_COORDENADOR);
        }
    

        [Fact]
        public void salvar_inserts_a_new_teacher()
        {
            professor p = new professor();
            p.setsessao(seg_sessaoTests.admin());
            string nome = "Prof " + Banco.novoId();
            // Without an ID, salvar inserts and returns the new id.
            long id = p.salvar(new tb_professor() { DS_NOME = nome, CD_MATRICULA = "P1", ID_SITUACAO = 1, FL_COORDENADOR = true });
            tb_professor salvo = p.listar(id);
            Assert.Equal(nome, salvo.DS_NOME);
            Assert.True(salvo.FL_COORDENADOR);
        }
    }
}
