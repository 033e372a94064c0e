/*
 * Covers texto_aluno, which links texts to classes and students and holds the message thread of a
 * correction. Helpers insert levels, texts and messages directly. The tests then check release
 * listings, capture, correction listings and message lookup. They also run the full flow in which
 * the teacher takes a text, saves and sends a correction, and finishes it. That flow is read back
 * both through texto_aluno and through texto's student listing.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class texto_alunoTests
    {
        /// <summary>
        /// Inserts a level named "Nível " plus its id.
        /// </summary>
        private static long nivel()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + id + ", 'Nível " + id + "')");
            return id;
        }

        /// <summary>
        /// Inserts a text at situation 1. Unlike the texto tests' helper, the stored title is the
        /// given title, a space and the id, which the title assertions below rebuild.
        /// </summary>
        private static long texto(string titulo, long idNivel)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS (ID_MEMO_TEXTO, DS_TITULO, ID_NIVEL, ID_SITUACAO, DT_INCL) VALUES (" + id + ", '" + titulo + " " + id + "', " + idNivel + ", 1, NOW())");
            return id;
        }

        /// <summary>A text message (TP_ORIGEM 1) on idTexto; dir 0 from the student, 1 from the teacher.</summary>
        private static long mensagem(long idTexto, long aluno, long turma, int seq, int dir, string extra = "", string valores = "")
        {
            long id = Banco.novoId();
            // extra and valores are spliced into the column and value lists. Each must therefore
            // start with a comma, and both must name the same number of items.
            Banco.sql("INSERT INTO TB_MEMO_MENSAGEM (ID_MSG, TP_ORIGEM, ID_ORIGEM, ID_ALUNO, ID_TURMA, ID_SEQ, FL_DIR, DS_MSG" + extra + ") VALUES ("
                + id + ", 1, " + idTexto + ", " + aluno + ", " + turma + ", " + seq + ", " + dir + ", 'Msg " + id + "'" + valores + ")");
            return id;
        }

        [Fact]
        public void listar_and_listar_liberacao_give_the_class_level_texts_with_their_release()
        {
            long n = nivel(), outro = nivel(), turma = Banco.novoId();
            // The class is tied to level n, so texts of the other level are expected to stay out
            // of its listings.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL) VALUES (" + turma + ", 'Turma " + turma + "', " + n + ")");
            long liberado = texto("Liberado", n), pendente = texto("Pendente", n);
            texto("Alheio", outro);
            // Only liberado gets a class link row, and that row is what marks it as released.
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS_TURMA (ID_MEMO_TEXTO, ACCESS_TURMA) VALUES (" + liberado + ", " + turma + ")");

            texto_aluno t = new texto_aluno();
            WISELista<tb_mytext_turma> liberacao = t.listar_liberacao(turma);
            Assert.Equal(new long?[] { liberado, pendente }, liberacao.list.Select(x => x.ID_MEMO_TEXTO));
            // FL_LIBERADO is true for the linked text and false for the unlinked text of the same
            // level.
            Assert.Equal(new bool?[] { true, false }, liberacao.list.Select(x => x.FL_LIBERADO));
            Assert.Equal("Nível " + n, liberacao.list[0].DS_NIVEL);
            Assert.Equal(2, liberacao.paginacao.total);

            // The second argument filters by title, leaving only the pending text.
            Assert.Equal(new long?[] { pendente }, t.listar(turma, "Pendente").list.Select(x => x.ID_MEMO_TEXTO));
            Assert.Equal(new long?[] { liberado, pendente }, t.listar_aluno(turma).list.Select(x => x.ID_MEMO_TEXTO));
        }

        [Fact]
        public void capturar_marks_only_that_students_text_as_taken()
        {
            long idTexto = Banco.novoId(), aluno = Banco.novoId(), outro = Banco.novoId(), turma = Banco.novoId();
            // Two students share one text in one class, both at situation 1, so the update can be
            // checked for scope.
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_MEMO_TEXTO, ID_ALUNO, ID_TURMA, ID_SITUACAO) VALUES (" + idTexto + ", " + aluno + ", " + turma + ", 1), (" + idTexto + ", " + outro + ", " + turma + ", 1)");

            new texto_aluno().capturar(aluno, idTexto);

            // capturar moves the given student's row to situation 2 and leaves the other student's
            // row at 1.
            Assert.Equal(2L, Convert.ToInt64(Banco.sql("SELECT ID_SITUACAO FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = " + aluno).Rows[0][0]));
            Assert.Equal(1L, Convert.ToInt64(Banco.sql("SELECT ID_SITUACAO FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = " + outro).Rows[0][0]));
        }

        [Fact]
        public void listar_correcao_lists_the_students_texts_in_the_class_but_not_cancelled_ones()
        {
            long n = nivel(), turma = Banco.novoId(), aluno = Banco.novoId();
            long aberto = texto("Aberto", n), fechado = texto("Fechado", n), cancelado = texto("Cancelado", n), outraTurma = texto("Outra", n);
            // Four links for one student: situations 1, 3 and 10 in the class, plus a situation-1
            // link in another class. The listing is expected to keep only the first two.
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_MEMO_TEXTO, ID_ALUNO, ID_TURMA, ID_SITUACAO) VALUES ("
                + aberto + ", " + aluno + ", " + turma + ", 1), (" + fechado + ", " + aluno + ", " + turma + ", 3), ("
                + cancelado + ", " + aluno + ", " + turma + ", 10), (" + outraTurma + ", " + aluno + ", " + Banco.novoId() + ", 1)");
            // One student message and one teacher reply on the open text give NR_MSG 2, of which 1
            // is counted as open.
            mensagem(aberto, aluno, turma, 1, 0);
            mensagem(aberto, aluno, turma, 2, 1);

            texto_aluno t = new texto_aluno();
            WISELista<tb_mytext> lista = t.listar_correcao(aluno, turma, null);
            Assert.Equal(new long?[] { aberto, fechado }, lista.list.Select(x => x.ID_MEMO_TEXTO));
            Assert.Equal("Nível " + n, lista.list[0].DS_NIVEL);
            Assert.Equal(2, lista.list[0].NR_MSG);
            Assert.Equal(1, lista.list[0].NR_MSG_ABERTAS);
            Assert.Equal(2, lista.paginacao.total);

            // A title filter of "Fechado" narrows the list to the closed text.
            Assert.Equal(new long?[] { fechado }, t.listar_correcao(aluno, turma, "Fechado").list.Select(x => x.ID_MEMO_TEXTO));
        }

        [Fact]
        public void obtem_texto_corrigir_gives_the_latest_student_message_by_student_or_by_message()
        {
            long n = nivel(), turma = Banco.novoId(), aluno = Banco.novoId(), professor = Banco.novoId();
            long idTexto = texto("Corrigir", n);
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME) VALUES (" + professor + ", 'Professor " + professor + "')");
            mensagem(idTexto, aluno, turma, 1, 0);
            // The second student message carries a grade in NT_S. The third, from the teacher,
            // names the professor for the name lookup below.
            long ultima = mensagem(idTexto, aluno, turma, 2, 0, ", NT_S", ", 8.5");
            long resposta = mensagem(idTexto, aluno, turma, 3, 1, ", ID_PROFESSOR", ", " + professor);

            texto_aluno t = new texto_aluno();
            // Looked up by student and text, the newest student message is returned (seq 2), not
            // the later teacher reply.
            tb_mytext_mensagem doAluno = t.obtem_texto_corrigir(aluno, idTexto);
            Assert.Equal(ultima, doAluno.ID_MSG);
            Assert.Equal(8.5, doAluno.NT_S);
            Assert.Equal("Nível " + n, doAluno.DS_NIVEL);

            // Looked up by message id, the teacher's message is found too, with student name,
            // professor name, class code and text title joined in.
            tb_mytext_mensagem porId = t.obtem_texto_corrigir(resposta);
            Assert.Equal("Msg " + resposta, porId.DS_MSG);
            Assert.Equal("Aluno " + aluno, porId.NM_ALUNO);
            Assert.Equal("Professor " + professor, porId.NM_PROFESSOR);
            Assert.Equal(turma, porId.CODIGO_TURMA);
            Assert.Equal("Corrigir " + idTexto, porId.DS_TITULO);
        }

        [Fact]
        public void obtem_lista_mensagens_texto_gives_the_class_thread_newest_first()
        {
            long idTexto = texto("Historico", nivel()), turma = Banco.novoId(), aluno = Banco.novoId();
            long pergunta = mensagem(idTexto, aluno, turma, 1, 0);
            long resposta = mensagem(idTexto, aluno, turma, 2, 1);
            // This message has the same text and student but another class, so it must stay out of
            // the thread.
            mensagem(idTexto, aluno, Banco.novoId(), 3, 0);

            var lista = new texto_aluno().obtem_lista_mensagens_texto(aluno, idTexto, turma);
            // Newest first: the reply at seq 2 comes before the question at seq 1, and FL_DIR 1 is
            // read as true.
            Assert.Equal(new long?[] { resposta, pergunta }, lista.Select(x => x.ID_MSG));
            Assert.Equal(new bool?[] { true, false }, lista.Select(x => x.FL_DIR));
        }
    

        [Fact]
        public void liberar_turma_and_liberar_aluno_release_a_text_to_the_class_and_to_a_student()
        {
            long n = nivel(), turma = Banco.novoId(), aluno = Banco.novoId(), novo = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL) VALUES (" + turma + ", 'T', " + n + ")");
            // Both students point to the class in TB_ALUNO. Only aluno also gets a TB_ALUNO_TURMA
            // row below, and novo is reached through liberar_aluno instead.
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ACCESS_TURMA) VALUES (" + aluno + ", 'A', " + turma + "), (" + novo + ", 'B', " + turma + ")");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            long t1 = texto("Um", n), t2 = texto("Dois", n);
            texto_aluno ta = new texto_aluno();
            ta.setsessao(seg_sessaoTests.admin());

            // Releasing to the class marks t1 as released and puts it in aluno's correction list.
            ta.liberar_turma(t1, turma);
            Assert.True(ta.listar_liberacao(turma).list.Single(x => x.ID_MEMO_TEXTO == t1).FL_LIBERADO);
            Assert.Equal(new long?[] { t1 }, ta.listar_correcao(aluno, turma, "").list.Select(x => x.ID_MEMO_TEXTO));

            // liberar_aluno releases t2 to novo alone, so novo's list shows only t2.
            ta.liberar_aluno(new tb_mytext_aluno() { ID_ALUNO = novo, ID_MEMO_TEXTO = t2 });
            Assert.Equal(new long?[] { t2 }, ta.listar_correcao(novo, turma, "").list.Select(x => x.ID_MEMO_TEXTO));
        }

        [Fact]
        public void the_teacher_takes_corrects_sends_and_finishes_a_text_and_the_student_sees_it()
        {
            long turma = Banco.novoId(), aluno = Banco.novoId(), t = texto("Redação", nivel());
            // The student link is inserted without a situation, and the question message starts at
            // situation 1.
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_MEMO_TEXTO, ID_ALUNO, ID_TURMA, DT_INCL) VALUES (" + t + ", " + aluno + ", " + turma + ", NOW())");
            long pergunta = mensagem(t, aluno, turma, 1, 0, ", ID_SITUACAO", ", 1");
            texto_aluno ta = new texto_aluno();
            ta.setsessao(seg_sessaoTests.admin());

            ta.capturar(aluno, t);
            // The draft returns the new message id. enviar_texto_corrigido reuses that id, so the
            // sent text and grade replace the draft instead of adding a message.
            long correcao = ta.salvar_texto_corrigido(new tb_mytext_mensagem() { ID_ALUNO = aluno, ID_MEMO_TEXTO = t, DS_MSG = "Rascunho", NT_S = 7 });
            ta.enviar_texto_corrigido(new tb_mytext_mensagem() { ID_MSG = correcao, ID_ALUNO = aluno, ID_MEMO_TEXTO = t, DS_MSG = "Corrigido", NT_S = 8 });
            // After the correction is sent, the student's text still reads as situation 1.
            Assert.Equal(1L, new texto().listar_my_text(aluno, 1, (int)turma).Single().ID_SITUACAO);

            // Finishing adds a closing message with a total grade and moves the student's text to
            // situation 3.
            ta.finalizar_texto_mensagem(new tb_mytext_mensagem() { ID_ALUNO = aluno, ID_MEMO_TEXTO = t, DS_MSG = "Fim", NT_TT = 9 });
            Assert.Equal(3L, new texto().listar_my_text(aluno, 1, (int)turma).Single().ID_SITUACAO);
            var conversa = ta.obtem_lista_mensagens_texto(aluno, t, turma);
            // The thread holds three messages, newest first, which shows the draft and its sent
            // version were one row.
            Assert.Equal(new[] { "Fim", "Corrigido", "Msg " + pergunta }, conversa.Select(x => x.DS_MSG));
            Assert.Equal(8, conversa[1].NT_S);
            // By the end of the flow, the student's question has moved from situation 1 to 2.
            Assert.Equal(2L, conversa[2].ID_SITUACAO);
        }
    }
}
