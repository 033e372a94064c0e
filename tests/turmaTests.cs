/*
 * Checks the turma class against classes, levels, languages, students and teachers inserted
 * through Banco.sql. It covers lookup by id, filtered and full listings with their paging, and the
 * per-teacher listing with student counts. It also checks the PDF report of a teacher's classes.
 * The codigos helper reduces a listing to its class codes, so order and membership can be compared
 * in one assertion.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class turmaTests
    {
        /// <summary>
        /// Keeps the listing order, so assertions compare both membership and sequence.
        /// </summary>
        private static long?[] codigos(WISELista<tb_turma> lista)
        {
            return lista.list.Select(t => t.CODIGO).ToArray();
        }

        [Fact]
        public void listar_by_id_gives_a_class_with_its_level_and_student_count()
        {
            long idioma = Banco.novoId(), nivel = Banco.novoId(), turma = Banco.novoId(), professor = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (" + idioma + ", 'Idioma " + idioma + "')");
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, IDIOMA) VALUES (" + nivel + ", 'Nível " + nivel + "', " + idioma + ")");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, PEC, STATUS, ID_PROFESSOR) VALUES (" + turma + ", 'Turma " + turma + "', " + nivel + ", 'PEC', 'N', " + professor + ")");
            // Two students in the class, expected back as QT_ALUNOS 2.
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + Banco.novoId() + ", " + turma + "), (" + Banco.novoId() + ", " + turma + ")");

            turma n = new turma();
            tb_turma t = n.listar(turma);
            Assert.Equal("Turma " + turma, t.DESCRICAO);
            // The level code and name come through the class's level, and the language name
            // through that level.
            Assert.Equal(nivel, t.NIVEL_CODIGO);
            Assert.Equal("Nível " + nivel, t.NIVEL_DESCRICAO);
            Assert.Equal("Idioma " + idioma, t.IDIOMA_DESCRICAO);
            Assert.Equal(new[] { "N", "PEC" }, new[] { t.STATUS, t.PEC });
            Assert.Equal(professor, t.ID_PROFESSOR);
            Assert.Equal(2, t.QT_ALUNOS);
            // An id with no class gives null.
            Assert.Null(n.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_filters_classes_by_teacher_and_status()
        {
            long professor = Banco.novoId(), ativa = Banco.novoId(), encerrada = Banco.novoId();
            // Both descriptions embed ativa's id and differ only in the A and B suffix. The closed
            // class is inserted first, so the expected order reflects sorting, not insertion.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, STATUS, ID_PROFESSOR) VALUES (" + encerrada + ", 'Turma " + ativa + " B', 'S', " + professor + "), (" + ativa + ", 'Turma " + ativa + " A', 'N', " + professor + ")");

            turma n = new turma();
            WISELista<tb_turma> todas = n.listar(null, null, new tb_turma() { ID_PROFESSOR = professor });
            Assert.Equal(new long?[] { ativa, encerrada }, codigos(todas));
            // With no paging argument the two rows form one page: first 1, last 2, count 2, total
            // 2.
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { todas.paginacao.primeiro, todas.paginacao.ultimo, todas.paginacao.quantidade, todas.paginacao.total });
            // STATUS "S" keeps only the closed class.
            Assert.Equal(new long?[] { encerrada }, codigos(n.listar(null, null, new tb_turma() { ID_PROFESSOR = professor, STATUS = "S" })));
        }

        [Fact]
        public void listar_all_gives_every_class_sorted_by_description()
        {
            long t1 = Banco.novoId(), t2 = Banco.novoId();
            // t2 is described as "Turma t1 A" and t1 as "Turma t1 B", so description order puts t2
            // first although t1 was inserted first.
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, STATUS) VALUES (" + t1 + ", 'Turma " + t1 + " B', 'S'), (" + t2 + ", 'Turma " + t1 + " A', 'N')");

            WISELista<tb_turma> lista = new turma().listar();
            // Other classes in the database are filtered out before the order is compared.
            Assert.Equal(new long?[] { t2, t1 }, codigos(lista).Where(c => c == t1 || c == t2));
            // The full listing is a single page, so its total equals the row count.
            Assert.Equal(lista.list.Count, lista.paginacao.total);
        }

        [Fact]
        public void listarByProfessor_counts_the_students_of_a_teachers_active_classes()
        {
            long professor = Banco.novoId(), idioma = Banco.novoId(), nivel = Banco.novoId(), ativa = Banco.novoId(), encerrada = Banco.novoId(), vazia = Banco.novoId(), a1 = Banco.novoId(), a2 = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (" + idioma + ", 'Idioma " + idioma + "')");
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, IDIOMA) VALUES (" + nivel + ", 'Nível " + nivel + "', " + idioma + ")");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, STATUS, ID_PROFESSOR) VALUES (" + ativa + ", 'Turma " + ativa + "', " + nivel + ", 'N', " + professor + "), ("
                + encerrada + ", 'Turma " + encerrada + "', " + nivel + ", 'S', " + professor + "), (" + vazia + ", 'Turma " + vazia + "', " + nivel + ", 'N', " + professor + ")");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + a1 + ", 'Aluno " + a1 + "'), (" + a2 + ", 'Aluno " + a2 + "')");
            // The teacher has an open class with two students, a closed class with one student and
            // an open class with none. Only the open class with students is expected back.
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + a1 + ", " + ativa + "), (" + a2 + ", " + ativa + "), (" + a1 + ", " + encerrada + ")");

            WISELista<tb_turma> lista = new turma().listarByProfessor(professor);
            tb_turma t = Assert.Single(lista.list);
            Assert.Equal(ativa, t.CODIGO);
            // a1 is also enrolled in the closed class, yet the open class counts exactly 2.
            Assert.Equal(2, t.QT_ALUNOS);
            Assert.Equal(new[] { "Nível " + nivel, "Idioma " + idioma }, new[] { t.NIVEL_DESCRICAO, t.IDIOMA_DESCRICAO });
            Assert.Equal(1, lista.paginacao.total);
        }
    

        [Fact]
        public void relatorio_turmas_builds_a_pdf_of_the_teachers_classes_and_students()
        {
            long professor = Banco.novoId(), t1 = Banco.novoId(), t2 = Banco.novoId(), aluno = Banco.novoId(), texto = Banco.novoId();
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME) VALUES (" + professor + ", 'Professora " + professor + "')");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, STATUS, ID_PROFESSOR) VALUES (" + t1 + ", 'Turma " + t1 + "', 'N', " + professor + "), ("
                + t2 + ", 'Turma " + t2 + "', 'N', " + professor + ")");
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluna " + aluno + "')");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + t1 + ")");
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS (ID_MEMO_TEXTO, DS_TITULO) VALUES (" + texto + ", 'Redacao " + texto + "')");
            Banco.sql("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_MEMO_TEXTO, ID_ALUNO, ID_TURMA, ID_SITUACAO) VALUES (" + texto + ", " + aluno + ", " + t1 + ", 3)");

            byte[] pdf = new turma().relatorio_turmas(professor);
            // A PDF starts with the bytes %PDF, checked before parsing.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            iTextSharp.text.pdf.PdfReader leitor = new iTextSharp.text.pdf.PdfReader(pdf);
            // The raw content stream of each page, with pages numbered from 1, is decoded as
            // Windows-1252 and joined. The searched strings must therefore appear as plain text in
            // those streams.
            string texto_pdf = string.Concat(Enumerable.Range(1, leitor.NumberOfPages).Select(p => System.Text.Encoding.GetEncoding(1252).GetString(leitor.GetPageContent(p))));
            // Expects the teacher's name and both classes, including t2, which has no students.
            // Also expects the student, the finished text and the page marker for a one-page
            // report.
            foreach (string esperado in new[] { "Professora " + professor, "Turma " + t1, "Turma " + t2, "Aluna " + aluno, "Redacao " + texto, "1 / 1" })
            {
                Assert.Contains(esperado, texto_pdf);
            }
            // A teacher with no classes gives null instead of an empty document.
            Assert.Null(new turma().relatorio_turmas(Banco.novoId()));
        }
    }
}
