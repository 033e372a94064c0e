/*
 * Checks notifica_relatorio's summary and detail reads. listar gives one row per notification that
 * has recipients, and listarDetalhe gives one row per recipient. Through the interface, tabela
 * returns the first summary row, and tabelaDetalhe returns one recipient row or null.
 */
using System.Linq;
using fentera.entity;
using fentera.interfaces;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class notifica_relatorioTests
    {
        [Fact]
        public void lists_each_sent_notification_once_and_one_notifications_recipients()
        {
            // semAlunos gets no recipient rows and a NULL DH_ALT.
            long notif = Banco.novoId(), semAlunos = Banco.novoId();
            long aluno = Banco.novoId(), colega = Banco.novoId();
            Banco.sql("INSERT INTO TB_NOTIFICACAO (ID_NOTIFICACAO, ID_SITUACAO, DS_TITULO_PT, DH_ALT) VALUES ("
                + notif + ", 1, 'Aviso " + notif + "', '2030-01-01 10:00:00'), (" + semAlunos + ", 1, 'Aviso " + semAlunos + "', NULL)");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "'), (" + colega + ", 'Aluno " + colega + "')");
            Banco.sql("INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO, FL_ENVIADO, FL_LIDO) VALUES ("
                + notif + ", " + aluno + ", 1, 1), (" + notif + ", " + colega + ", 1, 0)");

            notifica_relatorio r = new notifica_relatorio();
            var lista = r.listar();
            // Single shows that the notification appears once even though it has two recipients.
            Assert.Equal("Aviso " + notif, lista.Single(x => x.ID_NOTIFICACAO == notif).DS_TITULO_PT);
            Assert.DoesNotContain(lista, x => x.ID_NOTIFICACAO == semAlunos);
            Assert.Equal(lista[0].ID_NOTIFICACAO, ((inotifica_relatorio)r).tabela().ID_NOTIFICACAO);

            var detalhe = r.listarDetalhe(notif);
            Assert.Equal(2, detalhe.Count);
            tb_notifica_relatorio doColega = detalhe.Single(x => x.ID_ALUNO == colega);
            Assert.Equal("Aluno " + colega, doColega.DS_NOME);
            // FL_ENVIADO and FL_LIDO come back as booleans from the stored 1 and 0.
            Assert.True(doColega.FL_ENVIADO);
            Assert.False(doColega.FL_LIDO);
            // The recipient rows were inserted without DH_ALT, and the detail reports the
            // notification's time.
            Assert.Equal(new System.DateTime(2030, 1, 1, 10, 0, 0), doColega.DH_ALT);

            tb_notifica_relatorio primeiro = ((inotifica_relatorio)r).tabelaDetalhe(notif);
            Assert.Equal(notif, primeiro.ID_NOTIFICACAO);
            Assert.Contains(primeiro.ID_ALUNO, new long?[] { aluno, colega });
            // With no recipients, tabelaDetalhe returns null.
            Assert.Null(((inotifica_relatorio)r).tabelaDetalhe(semAlunos));
        }
    }
}
