/*
 * Tests notificacao_acao, the answer actions attached to notifications. It checks single lookups
 * and a page filtered by notification and level, ordered by level and then position. It also
 * checks the actions of a student's notifications changed after a date, and salvar for insert and
 * update.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class notificacao_acaoTests
    {
        /// <summary>
        /// Each action gets type 1, a fixed icon and a text carrying its own id, so lookups can be
        /// checked by text.
        /// </summary>
        private static long novaAcao(long notificacao, string nivel, int posicao)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICACAO_ACAO (ID_ACAO, ID_NOTIFICACAO, ID_TIPO, ID_POSICAO, DS_ICON, DS_TEXTO_PT, CD_NIVEL) VALUES ("
                + id + ", " + notificacao + ", 1, " + posicao + ", 'chatboxes', 'Resposta " + id + "', '" + nivel + "')");
            return id;
        }

        [Fact]
        public void gets_one_action_and_pages_a_notifications_actions_by_level_then_position()
        {
            long notif = Banco.novoId();
            // The actions are inserted out of order, so the page's ordering is what sorts them.
            long b2 = novaAcao(notif, "B", 2), a2 = novaAcao(notif, "A", 2), a1 = novaAcao(notif, "A", 1);
            // This action belongs to another notification, and the filter must drop it.
            novaAcao(Banco.novoId(), "A", 1);

            notificacao_acao n = new notificacao_acao();
            tb_notificacao_acao um = n.listar(b2);
            Assert.Equal("Resposta " + b2, um.DS_TEXTO_PT);
            Assert.Equal(notif, um.ID_NOTIFICACAO);

            WISELista<tb_notificacao_acao> pagina = n.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_notificacao_acao() { ID_NOTIFICACAO = notif });
            // Level A comes before B, and within A, position 1 comes before 2.
            Assert.Equal(new long?[] { a1, a2, b2 }, pagina.list.Select(x => x.ID_ACAO));
            Assert.Equal(new[] { 1, 3, 3, 3 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });

            // CD_NIVEL narrows the list to the single level B action.
            Assert.Equal(new long?[] { b2 }, n.listar(null, null, new tb_notificacao_acao() { ID_NOTIFICACAO = notif, CD_NIVEL = "B" }).list.Select(x => x.ID_ACAO));
        }

        [Fact]
        public void lists_the_actions_of_a_students_notifications_changed_after_a_date()
        {
            long aluno = Banco.novoId();
            long naData = Banco.novoId(), depois = Banco.novoId(), deOutro = Banco.novoId();
            foreach (long notif in new[] { naData, depois, deOutro })
            {
                Banco.sql("INSERT INTO TB_NOTIFICACAO (ID_NOTIFICACAO, ID_SITUACAO, DS_TITULO_PT) VALUES (" + notif + ", 1, 'Aviso " + notif + "')");
            }
            // Link times sit exactly at the cut-off and one second after it, plus a later link for
            // another student.
            Banco.sql("INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO, DH_ALT) VALUES ("
                + naData + ", " + aluno + ", '2031-06-01 00:00:00'), ("
                + depois + ", " + aluno + ", '2031-06-01 00:00:01'), ("
                + deOutro + ", " + Banco.novoId() + ", '2031-06-02 00:00:00')");
            novaAcao(naData, "A", 1);
            long acao = novaAcao(depois, "A", 1);
            novaAcao(deOutro, "A", 1);

            var lista = new notificacao_acao().listar(aluno, new DateTime(2031, 6, 1));
            // Only the action of the link after the cut-off is returned, so the bound is exclusive
            // here.
            Assert.Equal(new long?[] { acao }, lista.Select(x => x.ID_ACAO));
        }
    

        [Fact]
        public void salvar_inserts_then_changes_an_action()
        {
            notificacao_acao a = new notificacao_acao();
            a.setsessao(seg_sessaoTests.admin());
            long notificacao = Banco.novoId();
            // The notification id has no TB_NOTIFICACAO row, and the insert still returns an id.
            long id = a.salvar(new tb_notificacao_acao() { ID_NOTIFICACAO = notificacao, DS_TEXTO_PT = "Sim", ID_TIPO = 1, ID_POSICAO = 1 });
            Assert.Equal("Sim", a.listar(id).DS_TEXTO_PT);

            // The update passes no ID_NOTIFICACAO.
            a.salvar(new tb_notificacao_acao() { ID_ACAO = id, DS_TEXTO_PT = "Não", ID_TIPO = 2, ID_POSICAO = 2 });
            Assert.Equal("Não", a.listar(id).DS_TEXTO_PT);
            // The original notification stays on the action after that update.
            Assert.Equal(notificacao, a.listar(id).ID_NOTIFICACAO);
        }
    }
}
