/*
 * Covers notifica_msg, which reads the messages exchanged on notifications. It checks single
 * lookups joined to the notification title and student name, filtered and paged lists, and a
 * student's messages changed after a date. It also checks salvar followed by the app's list for
 * one notification. The helpers insert the minimal notification, student and message rows that the
 * tests read back.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class notifica_msgTests
    {
        private static long novaNotificacao()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICACAO (ID_NOTIFICACAO, ID_SITUACAO, DS_TITULO_PT) VALUES (" + id + ", 1, 'Aviso " + id + "')");
            return id;
        }

        private static long novoAluno()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + id + ", 'Aluno " + id + "')");
            return id;
        }

        /// <summary>
        /// usuario goes to FL_USUARIO, the side that wrote the message; dhAlt defaults to one fixed
        /// time, so rows made with the default tie on DH_ALT.
        /// </summary>
        private static long novaMsg(long notificacao, long aluno, int usuario, string dhAlt = "2030-01-01 10:00:00")
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICA_MSG (ID_MENSAGEM, ID_NOTIFICACAO, ID_ALUNO, DS_MENSAGEM, FL_USUARIO, DH_ALT) VALUES ("
                + id + ", " + notificacao + ", " + aluno + ", 'Msg " + id + "', " + usuario + ", '" + dhAlt + "')");
            return id;
        }

        [Fact]
        public void gets_one_message_with_title_and_name_and_pages_a_notifications_messages_newest_first()
        {
            long notif = novaNotificacao(), aluno = novoAluno();
            long doAluno = novaMsg(notif, aluno, 0), daEscola = novaMsg(notif, aluno, 1);
            // This message belongs to another notification and must not appear in the page.
            novaMsg(novaNotificacao(), aluno, 0);

            notifica_msg n = new notifica_msg();
            tb_notifica_msg um = n.listar(doAluno);
            Assert.Equal("Msg " + doAluno, um.DS_MENSAGEM);
            Assert.Equal("Aviso " + notif, um.DS_TITULO_PT);
            Assert.Equal("Aluno " + aluno, um.DS_NOME);

            WISELista<tb_notifica_msg> pagina = n.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_notifica_msg() { ID_NOTIFICACAO = notif });
            // Both rows share DH_ALT, yet the one inserted second comes first.
            Assert.Equal(new long?[] { daEscola, doAluno }, pagina.list.Select(x => x.ID_MENSAGEM));
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });
        }

        [Fact]
        public void the_side_filter_counts_zero_and_the_name_search_narrows()
        {
            long notif = novaNotificacao(), aluno = novoAluno(), outro = novoAluno();
            long doAluno = novaMsg(notif, aluno, 0), daEscola = novaMsg(notif, aluno, 1), doOutro = novaMsg(notif, outro, 0);

            notifica_msg n = new notifica_msg();
            Func<tb_notifica_msg, long?[]> ids = m => n.listar(null, null, m).list.Select(x => x.ID_MENSAGEM).ToArray();
            // FL_USUARIO 0 is applied as a filter, not treated as unset, and keeps the two
            // student-side rows.
            Assert.Equal(new long?[] { doOutro, doAluno }, ids(new tb_notifica_msg() { ID_NOTIFICACAO = notif, FL_USUARIO = 0 }));
            // FL_USUARIO -1 lifts the side filter and returns all three.
            Assert.Equal(new long?[] { doOutro, daEscola, doAluno }, ids(new tb_notifica_msg() { ID_NOTIFICACAO = notif, FL_USUARIO = -1 }));
            // DS_NOME keeps only the named student's rows, from both sides.
            Assert.Equal(new long?[] { daEscola, doAluno }, ids(new tb_notifica_msg() { ID_NOTIFICACAO = notif, DS_NOME = "Aluno " + aluno }));
        }

        [Fact]
        public void lists_a_students_messages_changed_after_a_date()
        {
            long notif = novaNotificacao(), aluno = novoAluno();
            // This row is dated exactly at the cut-off and listar leaves it out: only changes
            // strictly after the date count.
            novaMsg(notif, aluno, 0, "2031-06-01 00:00:00");
            long depois = novaMsg(notif, aluno, 1, "2031-06-01 00:00:01");
            // A later message of another student is excluded by the student filter.
            novaMsg(notif, novoAluno(), 0, "2031-06-02 00:00:00");

            var lista = new notifica_msg().listar(aluno, new DateTime(2031, 6, 1));
            Assert.Equal(new long?[] { depois }, lista.Select(x => x.ID_MENSAGEM));
            // Each row carries the notification title.
            Assert.Equal("Aviso " + notif, lista[0].DS_TITULO_PT);
        }
    

        [Fact]
        public void salvar_keeps_the_message_and_the_app_lists_a_notifications_messages()
        {
            long aluno = Banco.novoId(), notificacao = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            Banco.sql("INSERT INTO TB_NOTIFICACAO (ID_NOTIFICACAO, DS_TITULO_PT) VALUES (" + notificacao + ", 'Aviso')");
            notifica_msg m = new notifica_msg();
            m.setsessao(seg_sessaoTests.admin());
            // antes sits two seconds back so that the row saved just after it falls inside the
            // window.
            DateTime antes = DateTime.Now.AddSeconds(-2);

            // salvar runs with the admin session set above and returns the new message id.
            long id = m.salvar(new tb_notifica_msg() { ID_NOTIFICACAO = notificacao, ID_ALUNO = aluno, DS_MENSAGEM = "Olá", FL_USUARIO = 1 });
            Assert.Equal("Olá", m.listar(id).DS_MENSAGEM);
            // listar_message lists the notification's messages since antes; here that is only the
            // new one.
            Assert.Equal(new long?[] { id }, m.listar_message(notificacao, antes).Select(x => x.ID_MENSAGEM));
        }
    }
}
