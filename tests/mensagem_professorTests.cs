/*
 * Checks the pending-message queries of mensagem_professor. A teacher reaches students' messages
 * through the classes whose ID_PROFESSOR is theirs. Only open messages the student sent count as
 * pending, and they are split into texts and recordings by TP_ORIGEM.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class mensagem_professorTests
    {
        [Fact]
        public void pending_messages_are_the_open_student_text_messages_of_the_teachers_classes()
        {
            long professor = Banco.novoId(), turma = Banco.novoId(), aluno = Banco.novoId(), origem = Banco.novoId();
            // The class row ties the teacher to the messages through ID_TURMA.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, ID_PROFESSOR) VALUES (" + turma + ", 'Turma " + turma + "', " + professor + ")");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            // Two open student messages on a text; a teacher reply, an answered one and a recording message are not pending texts.
            Banco.sql("INSERT INTO TB_MEMO_MENSAGEM (TP_ORIGEM, ID_ORIGEM, ID_ALUNO, ID_TURMA, ID_SEQ, FL_DIR, ID_SITUACAO) VALUES "
                + "(1, " + origem + ", " + aluno + ", " + turma + ", 1, 0, 1), "
                + "(1, " + origem + ", " + aluno + ", " + turma + ", 2, 0, 1), "
                + "(1, " + origem + ", " + aluno + ", " + turma + ", 3, 1, 1), "
                + "(1, " + origem + ", " + aluno + ", " + turma + ", 4, 0, 3), "
                + "(2, " + origem + ", " + aluno + ", " + turma + ", 1, 0, 1)");

            mensagem_professor m = new mensagem_professor();
            // Pending texts come back grouped, one row per student and class, with QTDE counting
            // the messages; so the two open texts give a single row.
            tb_mensagens_professor pendente = m.obtem_lista_mensagens_pendentes(professor).Single();
            Assert.Equal("Turma " + turma, pendente.TURMA);
            Assert.Equal("Aluno " + aluno, pendente.ALUNO);
            Assert.Equal(aluno, pendente.ID_ALUNO);
            Assert.Equal(turma, pendente.ACCESS_TURMA);
            // Only seq 1 and 2 count: seq 3 has FL_DIR 1 and seq 4 has situation 3.
            Assert.Equal(2, pendente.QTDE);
            // The text count totals the same two rows that the list groups.
            Assert.Equal(2, m.obtem_qtd_pendentes_mytext(professor));
            // The recording count is the open student message on a recording.
            Assert.Equal(1, m.obtem_qtd_pendentes_recording(professor));
        }

        [Fact]
        public void a_teacher_without_pending_messages_or_without_an_id_has_none()
        {
            // Ids with no rows give an empty list and zero counts rather than an error.
            mensagem_professor m = new mensagem_professor();
            Assert.Empty(m.obtem_lista_mensagens_pendentes(Banco.novoId()));
            Assert.Equal(0, m.obtem_qtd_pendentes_mytext(Banco.novoId()));
            Assert.Equal(0, m.obtem_qtd_pendentes_recording(Banco.novoId()));
            // An id of 0 is handled the same way.
            Assert.Empty(m.obtem_lista_mensagens_pendentes(0));
            Assert.Equal(0, m.obtem_qtd_pendentes_mytext(0));
            Assert.Equal(0, m.obtem_qtd_pendentes_recording(0));
        }
    }
}
