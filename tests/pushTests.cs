/*
 * Tests that notificacao and notifica_msg push messages over FCM, checked against the JSON bodies
 * that the receiver installed by Registrar collects in Enviados. Each test seeds students and
 * devices with fresh Banco.novoId values. It then captures, through enviados, only the bodies
 * posted during one action, so pushes from other tests in the shared database are not counted.
 * Several tests first send with ForaDoAr set, which makes the send fail. They then show that the
 * failed message is still pending on the next attempt and is not sent a third time.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    /// <summary>
    /// Push messages, posted to the FCM stand-in of stubs/.
    /// </summary>
    public class pushTests
    {
        /// <summary>
        /// Runs once, before the first test of the class, so every push made by these tests reaches
        /// the receiver and is recorded in Enviados.
        /// </summary>
        static pushTests()
        {
            FcmStandIn.FcmStandIn.Registrar();
        }

        /// <summary>A student with a device of that token, or with none for a null token.</summary>
        private static long aluno(string token)
        {
            // A device id is taken even for a null token, but in that case it is never inserted or
            // referenced.
            long id = Banco.novoId(), dispositivo = Banco.novoId();
            if (token != null) Banco.sql("INSERT INTO TB_DISPOSITIVO (ID_DISPOSITIVO, DS_FCM_TOKEN) VALUES (" + dispositivo + ", '" + token + "')");
            // With a null token the student's ID_DISPOSITIVO is NULL, and sendOneMessage is
            // expected to post nothing for such a student.
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME, ID_DISPOSITIVO) VALUES (" + id + ", 'A', " + (token != null ? dispositivo.ToString() : "NULL") + ")");
            return id;
        }

        /// <summary>
        /// Counts the recorded bodies, runs acao, then skips that many, so the result holds only
        /// what was appended while acao ran.
        /// </summary>
        private static string[] enviados(Action acao)
        {
            int antes = FcmStandIn.FcmStandIn.Enviados.Count;
            acao();
            return FcmStandIn.FcmStandIn.Enviados.Skip(antes).ToArray();
        }

        [Fact]
        public void enviar_nadata_pushes_each_due_notification_to_its_students_once()
        {
            // The unique token is put into both titles, so filtering the posted bodies by it
            // isolates this test's pushes from other due notifications.
            string token = "tk" + Banco.novoId();
            long a = aluno(token);
            notificacao n = new notificacao();
            n.setsessao(seg_sessaoTests.admin());
            long devida = n.salvar(new tb_notificacao() { DS_TITULO_PT = "Devida " + token });
            long futura = n.salvar(new tb_notificacao() { DS_TITULO_PT = "Futura " + token });
            // One notification is due a minute ago and the other tomorrow, so only the first is
            // due when enviar_nadata runs.
            n.enviar(devida, a.ToString(), DateTime.Now.AddMinutes(-1));
            n.enviar(futura, a.ToString(), DateTime.Now.AddDays(1));

            FcmStandIn.FcmStandIn.ForaDoAr = true;
            // The failing run happens first, and the finally clears the flag even if it throws, so
            // the following sends succeed.
            try { n.enviar_nadata(); } finally { FcmStandIn.FcmStandIn.ForaDoAr = false; }
            // Exactly one body follows: the due notification, not lost by the failed run, while
            // the future one is held back.
            string[] primeira = enviados(() => n.enviar_nadata()).Where(j => j.Contains(token)).ToArray();
            Assert.Single(primeira);
            Assert.Contains("\"to\":\"" + token + "\"", primeira[0]);
            Assert.Contains("Devida " + token, primeira[0]);
            // A third run posts nothing for this token, because a notification already pushed to a
            // student is not pushed again.
            Assert.DoesNotContain(enviados(() => n.enviar_nadata()), j => j.Contains(token));
        }

        [Fact]
        public void sendOneMessage_pushes_to_the_students_device_and_to_no_one_without_one()
        {
            string token = "tk" + Banco.novoId();
            notificacao n = new notificacao();
            Assert.Contains("\"to\":\"" + token + "\"", enviados(() => n.sendOneMessage(aluno(token), "Oi")).Single());
            // A student without a device yields no post at all rather than an empty one.
            Assert.Empty(enviados(() => n.sendOneMessage(aluno(null), "Oi")));
        }

        [Fact]
        public void sendNotification_pushes_to_every_unsent_token_and_marks_the_notification_sent()
        {
            string t1 = "tk" + Banco.novoId(), t2 = "tk" + Banco.novoId(), t3 = "tk" + Banco.novoId();
            long a1 = aluno(t1), a2 = aluno(t2), a3 = aluno(t3);
            notificacao n = new notificacao();
            n.setsessao(seg_sessaoTests.admin());
            long id = n.salvar(new tb_notificacao() { DS_TITULO_PT = "Aviso" });
            n.enviar(id, a1 + "," + a2 + "," + a3, DateTime.Now.AddDays(1));
            // Marking a3 as sent leaves t1 and t2 as the only unsent tokens.
            Banco.sql("UPDATE TB_NOTIFICA_ALUNO SET FL_ENVIADO = 1 WHERE ID_ALUNO = " + a3);

            FcmStandIn.FcmStandIn.ForaDoAr = true;
            // With the send failing, sendNotification reports false and does not mark anything
            // sent.
            try { Assert.False(n.sendNotification(id, "Aviso")); } finally { FcmStandIn.FcmStandIn.ForaDoAr = false; }
            string json = enviados(() => n.sendNotification(id, "Aviso")).Single();
            // Both unsent tokens go in one body as registration_ids, in the order t1, t2, and t3
            // is left out.
            Assert.Contains("\"registration_ids\":[\"" + t1 + "\",\"" + t2 + "\"]", json);
            // After the successful send every row is marked sent, so the same call posts nothing.
            Assert.Empty(enviados(() => n.sendNotification(id, "Aviso")));
        }

        [Fact]
        public void a_staff_message_is_pushed_to_the_student_and_a_students_is_not()
        {
            string token = "tk" + Banco.novoId();
            long a = aluno(token);
            notifica_msg m = new notifica_msg();
            m.setsessao(seg_sessaoTests.admin());

            // With FL_USUARIO 0 the message text is pushed to the student's token, while with 1
            // nothing is posted.
            Assert.Contains("Resposta", enviados(() => m.salvar(new tb_notifica_msg() { ID_ALUNO = a, DS_MENSAGEM = "Resposta", FL_USUARIO = 0 })).Single());
            Assert.Empty(enviados(() => m.salvar(new tb_notifica_msg() { ID_ALUNO = a, DS_MENSAGEM = "Pergunta", FL_USUARIO = 1 })));
        }
    }
}
