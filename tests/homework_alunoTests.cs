/*
 * Checks homework_aluno on homework packages stored in TB_MEMO_HOMEWORK with a level, and on
 * classes in TB_ACCESS_TURMAS with that level and an optional teacher. A class sees every package
 * of its level, marked released when a class release row exists. Correction works from
 * per-exercise goal counts and skips packages whose goals are null. Message threads are kept per
 * package, student and class, newest first. Release calls through an admin session reach the
 * class, single students or single exercises, and a per-student summary counts what was released.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class homework_alunoTests
    {
        private static long nivel()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + id + ", 'Nível " + id + "')");
            return id;
        }

        private static long homework(string titulo, long idNivel)
        {
            long id = Banco.novoId();
            // The title gets the id appended, so each package has its own title, while a title
            // filter can still match the shared first word.
            Banco.sql("INSERT INTO TB_MEMO_HOMEWORK (ID_MEMO_HOMEWORK, DS_TITULO, ID_NIVEL) VALUES (" + id + ", '" + titulo + " " + id + "', " + idNivel + ")");
            return id;
        }

        private static long turma(long idNivel, long professor = 0)
        {
            long id = Banco.novoId();
            // A teacher of 0 is written when the test needs none.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, ID_PROFESSOR) VALUES (" + id + ", 'Turma " + id + "', " + idNivel + ", " + professor + ")");
            return id;
        }

        [Fact]
        public void listar_and_listar_liberacao_give_the_class_level_homework_with_their_release()
        {
            long n = nivel(), t = turma(n);
            long liberado = homework("Liberado", n), pendente = homework("Pendente", n);
            // A package of another level, which no list for this class may show.
            homework("Alheio", nivel());
            Banco.sql("INSERT INTO TB_MEMO_HOMEWORK_TURMA (ID_MEMO_HOMEWORK, ACCESS_TURMA) VALUES (" + liberado + ", " + t + ")");

            homework_aluno h = new homework_aluno();
            WISELista<tb_homework_turma> liberacao = h.listar_liberacao(t);
            Assert.Equal(new long?[] { liberado, pendente }, liberacao.list.Select(x => x.ID_MEMO_HOMEWORK));
            // Released means a TB_MEMO_HOMEWORK_TURMA row for this class exists; the other package
            // of the level still appears, unreleased.
            Assert.Equal(new bool?[] { true, false }, liberacao.list.Select(x => x.FL_LIBERADO));
            Assert.Equal("Nível " + n, liberacao.list[0].DS_NIVEL);
            Assert.Equal(2, liberacao.paginacao.total);

            Assert.Equal(new long?[] { pendente }, h.listar(t, "Pendente").list.Select(x => x.ID_MEMO_HOMEWORK));
            Assert.Equal(new long?[] { liberado, pendente }, h.listar_aluno(t).list.Select(x => x.ID_MEMO_HOMEWORK));
        }

        [Fact]
        public void listar_exercicio_pacote_gives_the_exercises_of_the_package()
        {
            long pacote = Banco.novoId(), e1 = Banco.novoId(), e2 = Banco.novoId();
            // The third row belongs to another package and must be left out. The ids are sorted
            // before comparing because no order is asserted.
            Banco.sql("INSERT INTO TB_PACOTE_EXERCICIO_ITENS (ID_PACOTE, ID_EXERCICIO) VALUES (" + pacote + ", " + e1 + "), (" + pacote + ", " + e2 + "), (" + Banco.novoId() + ", " + Banco.novoId() + ")");

            WISELista<tb_homework_pacote_exercicio> lista = new homework_aluno().listar_exercicio_pacote(pacote);
            Assert.Equal(new long?[] { e1, e2 }, lista.list.Select(x => x.ID_EXERCICIO).OrderBy(x => x));
            Assert.Equal(2, lista.paginacao.total);
        }

        [Fact]
        public void homework_to_correct_needs_recorded_goals_and_its_mark_is_the_rounded_percentage()
        {
            long n = nivel(), professor = Banco.novoId(), t = turma(n, professor), aluno = Banco.novoId();
            long feito = homework("Feito", n), semMeta = homework("Sem meta", n), dois = homework("Dois", n);
            // Feito has 7 of 9 goals, semMeta has null goals, and dois has two exercises with 1 of
            // 2 and 2 of 2.
            Banco.sql("INSERT INTO TB_MEMO_HOMEWORK_ALUNO (ID_MEMO_HOMEWORK, ID_ALUNO, ID_TURMA, ID_EXERCICIO, NR_GOALS_OK, NR_GOALS_TOT) VALUES ("
                + feito + ", " + aluno + ", " + t + ", 1, 7, 9), ("
                + semMeta + ", " + aluno + ", " + t + ", 1, NULL, NULL), ("
                + dois + ", " + aluno + ", " + t + ", 1, 1, 2), (" + dois + ", " + aluno + ", " + t + ", 2, 2, 2)");

            homework_aluno h = new homework_aluno();
            tb_homework_aluno corrigir = h.obtem_homework_corrigir(aluno, feito, t);
            // The package comes back as ID_PACOTE, with its title, its level name and the class's
            // teacher.
            Assert.Equal(feito, corrigir.ID_PACOTE);
            Assert.Equal("Feito " + feito, corrigir.DS_PACOTE);
            Assert.Equal("Nível " + n, corrigir.DS_NIVEL);
            Assert.Equal(professor, corrigir.ID_PROFESSOR);
            // With null goal counts, nothing is returned to correct.
            Assert.Null(h.obtem_homework_corrigir(aluno, semMeta, t));

            // 7 of 9 goals is 77.78%.
            Assert.Equal(78L, h.obtem_homework_nota_corrigir(aluno, feito, t));
            Assert.Null(h.obtem_homework_nota_corrigir(aluno, semMeta, t));

            // One row per package, and none for the package without goals.
            WISELista<tb_homework> lista = h.listar_homework_correcao(aluno, t, null);
            Assert.Equal(new long?[] { feito, dois }, lista.list.Select(x => x.ID_PACOTE).OrderBy(x => x));
            Assert.Equal(2, lista.paginacao.total);
            // The title filter keeps only the package whose title matches.
            Assert.Equal(new long?[] { dois }, h.listar_homework_correcao(aluno, t, "Dois").list.Select(x => x.ID_PACOTE));
        }

        [Fact]
        public void obtem_lista_mensagens_homework_gives_the_class_thread_newest_first()
        {
            long pacote = homework("Historico", nivel()), t = Banco.novoId(), aluno = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            long pergunta = Banco.novoId(), resposta = Banco.novoId();
            // Two messages in class t, with sequence 1 and 2, and one message in another class.
            Banco.sql("INSERT INTO TB_MEMO_HOMEWORK_MSG (ID_MSG, ID_PACOTE, ID_ALUNO, ID_TURMA, ID_SEQ, FL_DIR, DS_MSG) VALUES ("
                + pergunta + ", " + pacote + ", " + aluno + ", " + t + ", 1, 0, 'Pergunta'), ("
                + resposta + ", " + pacote + ", " + aluno + ", " + t + ", 2, 1, 'Resposta'), ("
                + Banco.novoId() + ", " + pacote + ", " + aluno + ", " + Banco.novoId() + ", 3, 0, 'Outra turma')");

            var lista = new homework_aluno().obtem_lista_mensagens_homework(aluno, pacote, t);
            // The higher sequence comes first, and the message in the other class is left out; the
            // student's name comes from TB_ALUNO.
            Assert.Equal(new long?[] { resposta, pergunta }, lista.Select(x => x.ID_MSG));
            Assert.Equal("Resposta", lista[0].DS_MSG);
            Assert.Equal("Aluno " + aluno, lista[0].NM_ALUNO);
        }
    

        [Fact]
        public void releases_reach_the_class_its_students_and_one_student_and_the_summary_counts_them()
        {
            long n = nivel(), t = turma(n), aluno = Banco.novoId(), outro = Banco.novoId();
            // Both students are written to TB_ALUNO with their class and also to TB_ALUNO_TURMA.
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ACCESS_TURMA) VALUES (" + aluno + ", 'A', " + t + "), (" + outro + ", 'B', " + t + ")");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + t + "), (" + outro + ", " + t + ")");
            long h1 = homework("Um", n), h2 = homework("Dois", n), h3 = homework("Tres", n);
            long txt = Banco.novoId();
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS (ID_MEMO_TEXTO, DS_TITULO, ID_NIVEL) VALUES (" + txt + ", 'Texto', " + n + ")");
            homework_aluno h = new homework_aluno();
            h.setsessao(seg_sessaoTests.admin());

            // h1 goes to the whole class, h2 to each student on their own through two different
            // calls, h3 as exercise 5 to one student, and the text to the class.
            h.liberar_homework_turma(h1, t);
            h.liberar_aluno(new tb_homework_aluno() { ID_ALUNO = aluno, ID_MEMO_HOMEWORK = h2 });
            h.liberar_homework_aluno(new tb_homework_aluno() { ID_ALUNO = outro, ID_MEMO_HOMEWORK = h2 });
            h.liberar_homework_aluno_exercicio(h3, 5, aluno);
            h.liberar_turma(txt, t);

            Assert.True(h.listar_liberacao(t).list.Single(x => x.ID_MEMO_HOMEWORK == h1).FL_LIBERADO);
            // Only the class release sets FL_LIBERADO, so h2, released to both students one at a
            // time, stays false.
            Assert.False(h.listar_liberacao(t).list.Single(x => x.ID_MEMO_HOMEWORK == h2).FL_LIBERADO);
            tb_memoclass_aluno_resumo resumo = h.buscar_resumo_aluno(aluno, t);
            // The student has two checkpoints (h1 through the class and h2 directly), one exercise
            // and one text. The other student reaches two checkpoints the same way, through the
            // other h2 call.
            Assert.Equal(new int?[] { 2, 1, 1 }, new[] { resumo.QTD_CHECKPOINT_TOTAL, resumo.QTD_EXERCICIO_TOTAL, resumo.QTD_TEXTO_TOTAL });
            Assert.Equal(2, h.buscar_resumo_aluno(outro, t).QTD_CHECKPOINT_TOTAL);
        }

        [Fact]
        public void enviar_mensagem_adds_the_teachers_message_to_the_homework_thread()
        {
            long n = nivel(), t = turma(n), aluno = Banco.novoId(), h1 = homework("Um", n);
            Banco.sql("INSERT INTO TB_MEMO_HOMEWORK_ALUNO (ID_MEMO_HOMEWORK, ID_ALUNO, ID_TURMA) VALUES (" + h1 + ", " + aluno + ", " + t + ")");
            homework_aluno h = new homework_aluno();
            h.setsessao(seg_sessaoTests.admin());

            // The call carries no class, yet the thread is read for class t, the class that the
            // row above ties to this student and package; the later message comes first.
            h.enviar_mensagem(new tb_homework_mensagem() { ID_ALUNO = aluno, ID_MEMO_HOMEWORK = h1, DS_MSG = "Olá", ID_SITUACAO = 2 });
            h.enviar_mensagem(new tb_homework_mensagem() { ID_ALUNO = aluno, ID_MEMO_HOMEWORK = h1, DS_MSG = "De novo", ID_SITUACAO = 2 });
            Assert.Equal(new[] { "De novo", "Olá" }, h.obtem_lista_mensagens_homework(aluno, h1, t).Select(x => x.DS_MSG));
        }
    }
}
