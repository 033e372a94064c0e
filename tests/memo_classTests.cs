/*
 * Drives one student edit session through memo_class from start to end. getUUIDCode opens a
 * session and enviaSessaoAluno puts the phone's text on it. salvaTextoAluno copies the edited text
 * back to the stored text, and cancelaSessaoAluno ends the session.
 */
using System;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class memo_classTests
    {
        [Fact]
        public void a_session_code_carries_the_phones_text_to_the_screen_and_the_edited_text_back()
        {
            memo_class m = new memo_class();
            string code = m.getUUIDCode("10.0.0.1");
            // A fresh session reads back with situation 1.
            Assert.Equal(1, m.seg_sessao_aluno("", code).ID_SITUACAO);

            long dispositivo = Banco.novoId(), aluno = Banco.novoId(), texto = Banco.novoId();
            m.enviaSessaoAluno(code, dispositivo, aluno, 1, texto, "my text");
            Assert.Equal("my text", m.seg_sessao_aluno("", code).DS_TEXTO);
            // Sending only fills the session; the stored text stays empty until salvaTextoAluno
            // runs.
            Assert.Equal("", m.buscaTextoAluno(dispositivo, aluno, 1, texto));

            m.keepalive(code);
            m.salvaTextoAluno(code, "My text.");
            Assert.Equal("My text.", m.buscaTextoAluno(dispositivo, aluno, 1, texto));

            m.cancelaSessaoAluno(code);
            Assert.Null(m.seg_sessao_aluno("", code));
            // Cancelling drops the session but keeps the text already saved.
            Assert.Equal("My text.", m.buscaTextoAluno(dispositivo, aluno, 1, texto));
        }

        [Fact]
        public void a_session_lapses_without_keepalive_and_a_cancelled_one_takes_no_text()
        {
            memo_class m = new memo_class();
            string velho = m.getUUIDCode("ip"), cancelado = m.getUUIDCode("ip");
            // Setting the last access 31 minutes back makes the lookup return null.
            Banco.sql("UPDATE TB_SEG_SESSAO_ALUNO SET DH_ULT_ACESSO = NOW() - INTERVAL 31 MINUTE WHERE UUID = '" + velho + "'");
            Assert.Null(m.seg_sessao_aluno("", velho));

            m.cancelaSessaoAluno(cancelado);
            long dispositivo = Banco.novoId();
            m.enviaSessaoAluno(cancelado, dispositivo, 1, 1, 1, "x");
            m.salvaTextoAluno(cancelado, "y");
            // With a cancelled code, neither sending nor saving writes any text.
            Assert.Equal("", m.buscaTextoAluno(dispositivo, 1, 1, 1));
        }
    }
}
