/*
 * Tests recording_aluno, which links recordings to classes and students. Seeded data: a class
 * (TB_ACCESS_TURMAS) gets the recordings of its level; releases come from TB_MEMO_RECORDING_TURMA;
 * a student's recordings in a class come from TB_MEMO_RECORDING_ALUNO; threads come from
 * TB_MEMO_MENSAGEM rows with TP_ORIGEM 2. The helpers insert rows keyed by Banco.novoId. The last
 * test sets up classes and students, releases recordings, and sends a message through the class.
 * It then reads the result back through the listing methods.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class recording_alunoTests
    {
        private static long nivel()
        {
            long id = Banco.novoId();
            // Unlike the helper in recordingTests, this level row gets no FL_ATIVO value.
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + id + ", 'Nível " + id + "')");
            return id;
        }

        private static long gravacao(string titulo, long idNivel)
        {
            long id = Banco.novoId();
            // The id is appended to the title, so the text filters below must match part of a
            // title, for example "Pendente" against "Pendente 57".
            Banco.sql("INSERT INTO TB_MEMO_RECORDING (ID_MEMO_RECORDING, DS_TITULO, DS_AUDIO, ID_NIVEL, ID_SITUACAO, DT_INCL) VALUES ("
                + id + ", '" + titulo + " " + id + "', 'audio" + id + ".mp3', " + idNivel + ", 1, NOW())");
            return id;
        }

        /// <summary>A recording message (TP_ORIGEM 2); dir 0 from the student, 1 from the teacher.</summary>
        private static long mensagem(long idGravacao, long aluno, long turma, int seq, int dir)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_MEMO_MENSAGEM (ID_MSG, TP_ORIGEM, ID_ORIGEM, ID_ALUNO, ID_TURMA, ID_SEQ, FL_DIR, DS_MSG) VALUES ("
                + id + ", 2, " + idGravacao + ", " + aluno + ", " + turma + ", " + seq + ", " + dir + ", 'Msg " + id + "')");
            return id;
        }

        [Fact]
        public void listar_recording_liberacao_and_listar_recording_aluno_give_the_class_level_recordings()
        {
            long n = nivel(), turma = Banco.novoId();
            // The class's NIVEL is n, which is what brings the level-n recordings into its lists.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL) VALUES (" + turma + ", 'Turma " + turma + "', " + n + ")");
            long liberado = gravacao("Liberado", n), pendente = gravacao("Pendente", n);
            // This recording belongs to a different level and must stay out of the class's lists.
            gravacao("Alheio", nivel());
            // This row is the release, so only liberado is expected to carry FL_LIBERADO true.
            Banco.sql("INSERT INTO TB_MEMO_RECORDING_TURMA (ID_MEMO_RECORDING, ACCESS_TURMA) VALUES (" + liberado + ", " + turma + ")");

            recording_aluno r = new recording_aluno();
            WISELista<tb_recording_turma> liberacao = r.listar_recording_liberacao(turma);
            Assert.Equal(new long?[] { liberado, pendente }, liberacao.list.Select(x => x.ID_MEMO_RECORDING));
            Assert.Equal(new bool?[] { true, false }, liberacao.list.Select(x => x.FL_LIBERADO));
            Assert.Equal("Nível " + n, liberacao.list[0].DS_NIVEL);
            // The total counts only the two recordings of the class's level.
            Assert.Equal(2, liberacao.paginacao.total);

            Assert.Equal(new long?[] { pendente }, r.listar_recording_liberacao(turma, "Pendente").list.Select(x => x.ID_MEMO_RECORDING));
            Assert.Equal(new long?[] { liberado, pendente }, r.listar_recording_aluno(turma).list.Select(x => x.ID_MEMO_RECORDING));
        }

        [Fact]
        public void correction_lists_the_students_recordings_in_the_class_and_gets_one_with_its_messages()
        {
            long n = nivel(), turma = Banco.novoId(), aluno = Banco.novoId();
            long respondida = gravacao("Respondida", n), nova = gravacao("Nova", n), outraTurma = gravacao("Outra", n);
            // The student has an answered recording and an unanswered one in this class, plus a
            // row for the same student in another class.
            Banco.sql("INSERT INTO TB_MEMO_RECORDING_ALUNO (ID_MEMO_RECORDING, ID_ALUNO, ID_TURMA, DS_AUDIO_ALUNO, DH_AUDIO_ALUNO) VALUES ("
                + respondida + ", " + aluno + ", " + turma + ", 'resposta" + aluno + ".mp3', NOW()), ("
                + nova + ", " + aluno + ", " + turma + ", NULL, NULL), ("
                + outraTurma + ", " + aluno + ", " + Banco.novoId() + ", NULL, NULL)");
            mensagem(respondida, aluno, turma, 1, 0);
            // Two messages, one from each side, give the answered recording a thread of 2.
            mensagem(respondida, aluno, turma, 2, 1);

            recording_aluno r = new recording_aluno();
            WISELista<tb_recording> lista = r.listar_recording_correcao(aluno, turma, null);
            // Only the two rows in this class are listed, nova ahead of respondida, and the
            // other-class row is excluded.
            Assert.Equal(new long?[] { nova, respondida }, lista.list.Select(x => x.ID_MEMO_RECORDING));
            Assert.Equal(2, lista.paginacao.total);
            Assert.Equal(new long?[] { nova }, r.listar_recording_correcao(aluno, turma, "Nova").list.Select(x => x.ID_MEMO_RECORDING));

            tb_recording_aluno um = r.obtem_recording_corrigir(aluno, respondida, turma);
            Assert.Equal(respondida, um.ID_MEMO_RECORDING);
            Assert.Equal("resposta" + aluno + ".mp3", um.DS_AUDIO_ALUNO);
            Assert.Equal("Nível " + n, um.DS_NIVEL);
            // QTD_MSG counts the thread's messages: the two inserted above.
            Assert.Equal(2, um.QTD_MSG);
            // The student does have a row for outraTurma, but under another class, so asking in
            // this class gives null.
            Assert.Null(r.obtem_recording_corrigir(aluno, outraTurma, turma));
        }

        [Fact]
        public void obtem_lista_mensagens_recording_gives_the_class_thread_newest_first()
        {
            long idGravacao = gravacao("Historico", nivel()), turma = Banco.novoId(), aluno = Banco.novoId();
            long pergunta = mensagem(idGravacao, aluno, turma, 1, 0);
            long resposta = mensagem(idGravacao, aluno, turma, 2, 1);
            // This message belongs to another class and must not show up in the thread.
            mensagem(idGravacao, aluno, Banco.novoId(), 3, 0);

            var lista = new recording_aluno().obtem_lista_mensagens_recording(aluno, idGravacao, turma);
            // Newest first, so seq 2 comes before seq 1, and FL_DIR reads dir 1 as true and dir 0
            // as false.
            Assert.Equal(new long?[] { resposta, pergunta }, lista.Select(x => x.ID_MSG));
            Assert.Equal(new bool?[] { true, false }, lista.Select(x => x.FL_DIR));
        }
    

        [Fact]
        public void releases_reach_the_class_and_a_student_and_the_teachers_message_joins_the_thread()
        {
            long n = nivel(), turma = Banco.novoId(), aluno = Banco.novoId(), novo = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL) VALUES (" + turma + ", 'T', " + n + ")");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ACCESS_TURMA) VALUES (" + aluno + ", 'A', " + turma + "), (" + novo + ", 'B', " + turma + ")");
            // Only aluno has a TB_ALUNO_TURMA row; novo is in the class only through
            // TB_ALUNO.ACCESS_TURMA.
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            long g1 = gravacao("Um", n), g2 = gravacao("Dois", n);
            recording_aluno r = new recording_aluno();
            r.setsessao(seg_sessaoTests.admin());

            r.liberar_recording_turma(g1, turma);
            // The student release names no class, yet g2 is then expected to be listed for novo in
            // this class.
            r.liberar_recording_aluno(new tb_recording_aluno() { ID_ALUNO = novo, ID_MEMO_RECORDING = g2 });
            Assert.True(r.listar_recording_liberacao(turma).list.Single(x => x.ID_MEMO_RECORDING == g1).FL_LIBERADO);
            // The class release reaches aluno, but novo is expected to list only g2, not g1.
            Assert.Equal(new long?[] { g1 }, r.listar_recording_correcao(aluno, turma, "").list.Select(x => x.ID_MEMO_RECORDING));
            Assert.Equal(new long?[] { g2 }, r.listar_recording_correcao(novo, turma, "").list.Select(x => x.ID_MEMO_RECORDING));

            // The message carries no class, yet it is expected to join aluno's thread for g1 in
            // this class and to set that recording's situation to 3.
            r.enviar_mensagem(new tb_recording_mensagem() { ID_ALUNO = aluno, ID_MEMO_RECORDING = g1, DS_MSG = "Boa", ID_SITUACAO = 3 });
            Assert.Equal("Boa", r.obtem_lista_mensagens_recording(aluno, g1, turma).Single().DS_MSG);
            Assert.Equal(3L, r.obtem_recording_corrigir(aluno, g1, turma).ID_SITUACAO);
        }
    }
}
