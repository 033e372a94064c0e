/*
 * Exercises notificacao: the situation pick list, lookups and paged lists of notifications, a
 * student's notifications since a date, and salvar for insert and update. It also covers the
 * sending path: enviar and enviar_porturma link students, lida marks a link read, and
 * listar_notificacao pages the links for the app.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class notificacaoTests
    {
        /// <summary>
        /// Inserts a notification with a chosen situation and FL_BOASVINDAS 1, dated 2030-01-01
        /// 10:00.
        /// </summary>
        private static long novaNotificacao(int situacao, string titulo = null)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICACAO (ID_NOTIFICACAO, ID_SITUACAO, DS_TITULO_PT, DS_TEXTO_PT, FL_BOASVINDAS, DH_ALT) VALUES ("
                + id + ", " + situacao + ", '" + (titulo ?? "Aviso " + id) + "', 'Texto " + id + "', 1, '2030-01-01 10:00:00')");
            return id;
        }

        [Fact]
        public void the_situation_pick_list_reads_the_situation_table()
        {
            long sit = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICACAO_SIT (ID_SITUACAO, DS_SITUACAO) VALUES (" + sit + ", 'Sit " + sit + "')");

            // Pick-list values are the situation ids as strings, and the texts are their
            // descriptions.
            Assert.Contains(new notificacao().selectlistSituacao(), s => s.value == sit.ToString() && s.text == "Sit " + sit);
        }

        [Fact]
        public void gets_one_notification_with_its_situation_and_pages_the_notifications()
        {
            long id = novaNotificacao(2);

            notificacao n = new notificacao();
            tb_notificacao um = n.listar(id);
            Assert.Equal("Texto " + id, um.DS_TEXTO_PT);
            // Situation 2 reads back as CANCELADO from the situation table.
            Assert.Equal("CANCELADO", um.DS_SITUACAO);
            // The stored 1 comes back as true.
            Assert.True(um.FL_BOASVINDAS);
            Assert.Equal(new DateTime(2030, 1, 1, 10, 0, 0), um.DH_ALT);

            WISELista<tb_notificacao> pagina = n.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_notificacao() { ID_NOTIFICACAO = id });
            Assert.Equal(id, pagina.list.Single().ID_NOTIFICACAO);
            Assert.Equal(1, pagina.paginacao.total);
            // The page also carries the list of ordering choices.
            Assert.NotEmpty(pagina.listOrdenacao);

            // ID_SITUACAO filters the list.
            Assert.Contains(n.listar(null, null, new tb_notificacao() { ID_SITUACAO = 2 }).list, x => x.ID_NOTIFICACAO == id);
            Assert.DoesNotContain(n.listar(null, null, new tb_notificacao() { ID_SITUACAO = 1 }).list, x => x.ID_NOTIFICACAO == id);
        }

        [Fact]
        public void lists_a_students_notifications_linked_at_or_after_a_date()
        {
            long aluno = Banco.novoId();
            long antes = novaNotificacao(1), naData = novaNotificacao(1), deOutro = novaNotificacao(1);
            // Link times sit one second before the cut-off, exactly at it, and after it; the last
            // link belongs to another student.
            Banco.sql("INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO, CD_NIVEL, FL_ENVIADO, FL_LIDO, DH_ALT) VALUES ("
                + antes + ", " + aluno + ", 'N1', 1, 0, '2031-05-31 23:59:59'), ("
                + naData + ", " + aluno + ", 'N1', 1, 1, '2031-06-01 00:00:00'), ("
                + deOutro + ", " + Banco.novoId() + ", 'N1', 1, 0, '2031-06-02 00:00:00')");

            var lista = new notificacao().listar(aluno, new DateTime(2031, 6, 1));
            // Only the link at the cut-off is returned, so the date bound is inclusive and the
            // earlier link is left out.
            tb_notificacao unica = Assert.Single(lista);
            Assert.Equal(naData, unica.ID_NOTIFICACAO);
            // ID_ALUNO, FL_LIDO and CD_NIVEL all come from the student link.
            Assert.Equal(aluno, unica.ID_ALUNO);
            Assert.True(unica.FL_LIDO);
            Assert.Equal("N1", unica.CD_NIVEL);
            // DH_ALT is the student link's, not the notification's.
            Assert.Equal(new DateTime(2031, 6, 1), unica.DH_ALT);
        }
    

        [Fact]
        public void salvar_inserts_then_changes_a_notification()
        {
            notificacao n = new notificacao();
            n.setsessao(seg_sessaoTests.admin());
            string titulo = "Aviso " + Banco.novoId();
            // Without an ID, salvar inserts and returns the new id.
            long id = n.salvar(new tb_notificacao() { DS_TITULO_PT = titulo, DS_TEXTO_PT = "Texto", FL_BOASVINDAS = true });
            Assert.Equal(titulo, n.listar(id).DS_TITULO_PT);
            Assert.True(n.listar(id).FL_BOASVINDAS);

            // With an ID, salvar updates the row, including setting the flag back to false.
            n.salvar(new tb_notificacao() { ID_NOTIFICACAO = id, DS_TITULO_PT = titulo + " novo", FL_BOASVINDAS = false });
            Assert.Equal(titulo + " novo", n.listar(id).DS_TITULO_PT);
            Assert.False(n.listar(id).FL_BOASVINDAS);
        }

        [Fact]
        public void enviar_schedules_for_students_and_classes_lida_marks_read_and_the_app_pages_them()
        {
            long a1 = Banco.novoId(), a2 = Banco.novoId(), turma = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + a1 + ", 'A1'), (" + a2 + ", 'A2')");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, STATUS) VALUES (" + turma + ", 'T', 'N')");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + a2 + ", " + turma + ")");
            notificacao n = new notificacao();
            n.setsessao(seg_sessaoTests.admin());
            DateTime antes = DateTime.Now.AddSeconds(-2);
            // Eleven notifications are one more than a page of listar_notificacao.
            long[] ids = Enumerable.Range(0, 11).Select(i => n.salvar(new tb_notificacao() { DS_TITULO_PT = "Aviso " + i })).ToArray();

            // The student list is comma separated; the second id has no student row and does not
            // stop a1 from being linked.
            foreach (long id in ids) n.enviar(id, a1 + "," + Banco.novoId(), DateTime.Now);
            // Entries are split on ';' and the class code is the third '_' part; the 'lixo' entry
            // does not stop the class's student a2 from being linked.
            n.enviar_porturma(ids[0], "1_2_" + turma + ";lixo", DateTime.Now);

            Assert.Equal(ids, n.listar(a1, antes).Select(x => x.ID_NOTIFICACAO.Value).OrderBy(x => x));
            // a2 is reached only through the class, and only for ids[0].
            Assert.Equal(new long?[] { ids[0] }, n.listar(a2, antes).Select(x => x.ID_NOTIFICACAO));

            n.lida(a1, ids[3]);
            // lida sets FL_LIDO on that student's link.
            Assert.True(n.listar(a1, antes).Single(x => x.ID_NOTIFICACAO == ids[3]).FL_LIDO);

            var pagina1 = n.listar_notificacao(a1, antes, 1);
            var pagina2 = n.listar_notificacao(a1, antes, 2);
            // Pages of listar_notificacao start at 1 and hold ten rows, which leaves one row for
            // page 2.
            Assert.Equal(10, pagina1.Count);
            Assert.Single(pagina2);
            Assert.Equal(ids, pagina1.Concat(pagina2).Select(x => x.ID_NOTIFICACAO.Value).OrderBy(x => x));
        }
    }
}
