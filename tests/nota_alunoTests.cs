/*
 * Tests two readers of report cards in nota_aluno. listar joins a student's cards to their
 * classes, levels and class dates, and pages the result. listar_aluno_nota pages raw grades for
 * the app, and listar_nota returns all of them.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class nota_alunoTests
    {
        [Fact]
        public void listar_gives_the_report_cards_of_a_students_shown_classes_latest_first()
        {
            long aluno = Banco.novoId(), nivel = Banco.novoId(), t1 = Banco.novoId(), t2 = Banco.novoId(), oculta = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + nivel + ", 'Nível " + nivel + "')");
            // The third class has FL_MOSTRAR 'N', so its card is left out even though it is dated
            // latest.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, PEC, FL_MOSTRAR) VALUES (" + t1 + ", 'Turma " + t1 + "', " + nivel + ", 'PEC', 'S'), ("
                + t2 + ", 'Turma " + t2 + "', " + nivel + ", 'VIP', 'S'), (" + oculta + ", 'Turma " + oculta + "', " + nivel + ", 'PEC', 'N')");
            Banco.sql("INSERT INTO cdb_turmas (CODIGO, DATA_CRIACAO, DATA_TERMINO) VALUES (" + t1 + ", '2023-02-01', '2023-06-30'), (" + t2 + ", '2023-08-01', '2023-12-15'), (" + oculta + ", '2023-08-01', '2023-12-15')");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + t1 + "), (" + aluno + ", " + t2 + "), (" + aluno + ", " + oculta + ")");
            Banco.sql("INSERT INTO cdb_boletim (CGM, BIMESTRE, TURMA, MEDIAFINALF, DATA) VALUES (" + aluno + ", 1, " + t1 + ", 8.5, '2023-06-30'), ("
                + aluno + ", 1, " + t2 + ", 9, '2023-12-15'), (" + aluno + ", 1, " + oculta + ", 7, '2023-12-20')");

            WISELista<cdb_boletim> lista = new nota_aluno().listar((int)aluno, DateTime.Now);
            // Of the two shown classes, the one ending in December comes first.
            Assert.Equal(new long?[] { t2, t1 }, lista.list.Select(b => b.ACCESS_TURMA));
            cdb_boletim b1 = lista.list[1];
            Assert.Equal(new[] { "PEC", "Nível " + nivel, "Turma " + t1 }, new[] { b1.TIPO, b1.CURSO, b1.DS_TURMA });
            // Class dates come from cdb_turmas and are formatted day/month/year.
            Assert.Equal(new[] { "01/02/2023", "30/06/2023" }, new[] { b1.data_criacao, b1.data_termino });
            // ANO and MES give 2023 and 6, matching that card's June 2023 dating.
            Assert.Equal(new int?[] { 2023, 6 }, new[] { b1.ANO, b1.MES });
            Assert.Equal(8.5, b1.MEDIAFINALF);
            // Pagination reports rows 1 to 2 of 2.
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { lista.paginacao.primeiro, lista.paginacao.ultimo, lista.paginacao.quantidade, lista.paginacao.total });
        }
    

        [Fact]
        public void the_app_pages_a_students_grades_and_lists_them_all()
        {
            long aluno = Banco.novoId();
            for (int i = 1; i <= 11; i++)
            {
                // Each grade i is dated 2030-01-i, so later bimesters are newer.
                Banco.sql("INSERT INTO cdb_boletim (CGM, TURMA, BIMESTRE, MEDIAFINALF, DATA) VALUES (" + aluno + ", 7, " + i + ", " + i + ", '2030-01-" + i.ToString("D2") + "')");
            }
            nota_aluno n = new nota_aluno();

            var pagina0 = n.listar_aluno_nota(aluno, 0);
            // Page 0 holds ten rows, newest first, so bimester 11 leads.
            Assert.Equal(10, pagina0.Count);
            Assert.Equal(11L, pagina0[0].BIMESTRE);
            // Page 1 holds the one remaining row, which shows that these pages count from 0.
            Assert.Equal(1L, n.listar_aluno_nota(aluno, 1).Single().BIMESTRE);
            // listar_nota skips paging and returns all eleven.
            Assert.Equal(11, n.listar_nota(aluno).Count);
        }
    }
}
