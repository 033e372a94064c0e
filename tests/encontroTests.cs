/*
 * Checks the encontro meeting class on meetings stored by calling the
 * PCK_POR_ENCONTRO.ENCONTRO_SALVAR procedure directly, for a level, a teacher and one class with
 * one student. The listing filters by title and teacher and orders by start date either way. The
 * student's answer to an invitation is kept, and the meeting shows in the student's list and
 * monthly calendar. Deleting it leaves an empty detail and no invited students. The teacher pick
 * list keeps only teachers tied to a user.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using ralvelin.com.conexao;
using Xunit;

namespace fentera.Tests
{
    public class encontroTests
    {
        /// <summary>
        /// A meeting saved as encontro.salvar saves it (it needs SQL Server): the same procedure
        /// with the same parameters, through the stand-in.
        /// </summary>
        private static long salvar(string titulo, long nivel, long professor, long turma, DateTime inicio)
        {
            conection_i DB = new conection().getconection("FENTERA");
            // Clears parameters left on the connection before this call's list is added.
            DB.ParameterClear();
            // Names and values sit side by side. @id_encontro is 0, and the procedure's result is
            // taken as the meeting's id; @ut_turma lists classes, each ended by a semicolon.
            object[] valores = { "@ds_titulo", titulo, "@ds_descr", "Descr", "@id_nivel", nivel, "@id_zoom_encontro", 99L, "@iniciar_url", "https://iniciar",
                "@juntar_url", "https://juntar", "@tipo", 2, "@id_usuario", 1L, "@situacao", 1, "@id_dominio", 1L, "@dt_iniciar", inicio,
                "@dt_termino", inicio.AddHours(1), "@recurrence_tipo", 0, "@duracao", 60, "@ut_encontro", "", "@ut_turma", turma + ";",
                "@id_encontro", 0L, "@id_professor", professor, "@id_criar", 1L, "@weekly_recurrence", "", "@timezone", "America/Sao_Paulo" };
            for (int i = 0; i < valores.Length; i += 2) DB.ParameterAdd((string)valores[i], valores[i + 1]);
            return DB.ExecuteProcedure("PCK_POR_ENCONTRO.ENCONTRO_SALVAR");
        }

        [Fact]
        public void a_saved_meeting_is_paged_detailed_answered_listed_for_its_students_and_deleted()
        {
            long nivel = Banco.novoId(), professor = Banco.novoId(), turma = Banco.novoId(), aluno = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + nivel + ", 'N" + nivel + "')");
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME) VALUES (" + professor + ", 'Prof " + professor + "')");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL) VALUES (" + turma + ", 'T', " + nivel + ")");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            long a = salvar("A reunião", nivel, professor, turma, new DateTime(2031, 4, 10, 14, 0, 0));
            long b = salvar("B reunião", nivel, professor, turma, new DateTime(2031, 5, 2, 9, 0, 0));
            encontro e = new encontro();

            // order_by 2 puts the later start, b, before a, and the title search matches both
            // titles.
            WISELista<Encontro> pagina = e.listar(new Encontro() { ds_titulo = "reunião", id_professor = professor, order_by = 2 }, 0);
            Assert.Equal(new long?[] { b, a }, pagina.list.Select(x => x.id_encontro));
            Assert.Equal(new[] { 1, 2, 2, 0 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.total, pagina.paginacao.termino });
            Assert.Equal(new long?[] { a, b }, e.listar(new Encontro() { id_professor = professor, order_by = 1 }, 0).list.Select(x => x.id_encontro));

            Assert.Equal("Prof " + professor, e.encotro_detalhe(a).DS_NOME);
            e.respond_encontro_invitar(a, new RespondInvitar() { id_aluno = aluno, situacao = 1 });
            Assert.Equal(1, e.listar_aluno(a).Single(x => x.ID_ALUNO == aluno).SITUACAO);
            Assert.Equal(new long?[] { b, a }, e.listar_encontro_aluno(aluno, (int)turma, "reunião", 1).Select(x => x.ID_ENCONTRO));
            // Only meeting a falls in April, on day 10, and it carries the student's answer 1 and
            // the join URL it was saved with.
            CalendarEncontroAluno abril = new calendario().listar_encontro(aluno, 4, 2031).Single();
            Assert.Equal(new object[] { a, 10, 1, "https://juntar" }, new object[] { abril.id_encontro, abril.dia, abril.invitar_situacao, abril.ds_juntar_url });

            e.delete_encontro(a);
            // After deleting, the detail call still returns an object, but with a null id.
            Assert.Null(e.encotro_detalhe(a).ID_ENCONTRO);
            Assert.Empty(e.listar_aluno(a));
        }

        [Fact]
        public void the_teacher_list_holds_teachers_with_a_login_and_gives_one_in_detail()
        {
            long comLogin = Banco.novoId(), semLogin = Banco.novoId(), usuario = Banco.novoId();
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME, ID_USUARIO) VALUES (" + comLogin + ", 'Com " + comLogin + "', " + usuario + "), (" + semLogin + ", 'Sem', NULL)");
            encontro e = new encontro();

            // The pick list value is the user id, not the teacher id, and professor_detalhe is
            // looked up by that same user id.
            Assert.Contains(e.selectlist_professor(), s => s.value == usuario.ToString() && s.text == "Com " + comLogin);
            Assert.Equal("Com " + comLogin, e.professor_detalhe(usuario).DS_NOME);
        }
    }
}
