/*
 * Checks dbsite.sync_triggered, which reads rows of the wise_triggered change log from the site
 * database, copies the rows they point to into the local tables, and returns how many log rows it
 * handled. The helpers insert a site row and a matching log row: a class logs its id, a student
 * logs CGM, unit and profile, and an enrolment logs its id. A second run handles nothing. A run
 * that fails on a row returns -1 and reads the same batch again the next time.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    /// <summary>
    /// The site sync, on rows written in the site's database and its change log.
    /// </summary>
    public class dbsiteTests
    {
        private static void log(int tabela, int tipo, string cgm, string unidade, string perfil, string id, string data = "NULL")
        {
            // Values are pasted in as SQL text, so callers pass "NULL" or a string already quoted,
            // and data defaults to a literal NULL.
            Banco.site("INSERT INTO wise_triggered (tabela_triggered, tipo_triggered, cgm, unidade, perfil, id, data) VALUES ("
                + tabela + ", " + tipo + ", " + cgm + ", " + unidade + ", " + perfil + ", " + id + ", " + data + ")");
        }

        private static long turma(long nivel, string descricao)
        {
            long t = Banco.novoId();
            Banco.site("INSERT INTO cdb_turmas (ID, DESCRICAO, NIVEL, PEC, DATA_CRIACAO, DATA_TERMINO, CODIGO, STATUS) VALUES ("
                + t + ", '" + descricao + "', " + nivel + ", 'PEC', '2030-02-01', '2030-06-30', " + t + ", 'N')");
            log(4, 1, "NULL", "NULL", "NULL", t.ToString());
            return t;
        }

        private static long aluno(long t)
        {
            long cgm = Banco.novoId(), matricula = Banco.novoId();
            Banco.site("INSERT INTO cdb_alunos (CGM, UNIDADE, PERFIL, NOME, EMAIL, SENHA_MD5, LOGIN) VALUES (" + cgm + ", 1, 2, 'Aluno " + cgm + "', 'a@x', MD5('s'), 'L" + cgm + "')");
            Banco.site("INSERT INTO cdb_usuariosturmas (ID, CGM, UNIDADE, PERFIL, TURMA, TIPOMATRICULA) VALUES (" + matricula + ", " + cgm + ", 1, 2, " + t + ", '1')");
            log(5, 1, cgm.ToString(), "1", "2", "NULL");
            log(6, 1, "NULL", "NULL", "NULL", matricula.ToString());
            return cgm;
        }

        [Fact]
        public void new_classes_students_report_cards_and_attendance_arrive_and_a_second_run_reads_nothing()
        {
            long nivel = Banco.novoId();
            Banco.site("INSERT INTO cdb_niveis (ID, NIVEL, IDIOMA, CODIGO) VALUES (" + nivel + ", 'Kids', 1, " + nivel + ")");
            log(3, 1, "NULL", "NULL", "NULL", nivel.ToString());
            long t = turma(nivel, "Kids A"), cgm = aluno(t);
            Banco.site("INSERT INTO cdb_boletim (CGM, UNIDADE, PERFIL, BIMESTRE, TURMA, MEDIAFINALF, DATA) VALUES (" + cgm + ", 1, 2, 1, " + t + ", 8.5, '2030-03-01')");
            log(7, 1, cgm.ToString(), "1", "1", t.ToString());
            Banco.site("INSERT INTO cdb_diario (CGM, DATA, SITUACAO, DESCRICAO) VALUES (" + cgm + ", '2030-03-04', 'S', 'Aula')");
            log(8, 1, cgm.ToString(), "NULL", "NULL", "NULL", "'2030-03-04'");

            // Six log rows were written above: level, class, student, enrolment, report card and
            // diary entry.
            Assert.Equal(6, new dbsite().sync_triggered());
            Assert.Equal("Kids A", new turma().listar(t).DESCRICAO);
            Assert.Equal(t, new aluno().listar(cgm).ACCESS_TURMA);
            Assert.Equal(t, new aluno().listarTurmas(cgm).Single().CODIGO);
            Assert.Equal(8.5, new nota_aluno().listar((int)cgm, DateTime.Now).list.Single().MEDIAFINALF);
            // The diary row comes back as a lesson in the calendar for its month.
            Assert.Equal(3, new calendario().listar_aula(cgm, 3, 2030).Single().tipo);

            // Log rows already handled are not read again, so this run finds nothing.
            Assert.Equal(0, new dbsite().sync_triggered());
        }

        [Fact]
        public void changes_deletes_and_transfers_are_applied()
        {
            long t = turma(Banco.novoId(), "Antes"), outra = turma(Banco.novoId(), "Outra"), cgm = aluno(t);
            new dbsite().sync_triggered();

            Banco.site("UPDATE cdb_turmas SET DESCRICAO = 'Depois' WHERE ID = " + t);
            log(4, 2, "NULL", "NULL", "NULL", t.ToString());
            // A table 9 log carries the CGM, the current class and another class in its unit and
            // profile columns, and it moves the student's enrolment to the other class.
            log(9, 1, cgm.ToString(), t.ToString(), outra.ToString(), "NULL");
            Assert.Equal(2, new dbsite().sync_triggered());
            Assert.Equal("Depois", new turma().listar(t).DESCRICAO);
            Assert.Equal(outra, new aluno().listarTurmas(cgm).Single().CODIGO);

            // A tipo 3 log for the student removes it, so listar then gives null.
            log(5, 3, cgm.ToString(), "1", "2", "NULL");
            new dbsite().sync_triggered();
            Assert.Null(new aluno().listar(cgm));
        }

        [Fact]
        public void a_failing_row_returns_minus_one_and_leaves_the_batch_to_be_read_again()
        {
            long t = turma(Banco.novoId(), "Falha");
            // A student log with no CGM makes the run fail, and the same -1 on the next run shows
            // the batch was left unread.
            log(5, 1, "NULL", "1", "2", "NULL");
            Assert.Equal(-1, new dbsite().sync_triggered());
            Assert.Equal(-1, new dbsite().sync_triggered());

            Banco.site("DELETE FROM wise_triggered WHERE tabela_triggered = 5 AND cgm IS NULL");
            // With the bad row deleted, only the class logged by turma above remains.
            Assert.Equal(1, new dbsite().sync_triggered());
            Assert.Equal("Falha", new turma().listar(t).DESCRICAO);
        }
    }
}
