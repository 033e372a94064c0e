/*
 * Tests the calendario business class on TB_CALENDARIO and cdb_diario: paged search by date range,
 * situation and type, lists since a change time or for one month, turning attendance days into
 * events and calendar days, and saving. Rows with ID_ALUNO 0 act as shared events, listed for
 * every student and on their own when no student is given. Each test makes rows with fresh ids and
 * checks only those, so other rows don't matter.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class calendarioTests
    {
        /// <summary>
        /// Takes any sequence, so it serves both WISELista.list and the plain lists of the other
        /// calls.
        /// </summary>
        private static long?[] ids(System.Collections.Generic.IEnumerable<tb_calendario> lista)
        {
            return lista.Select(c => c.ID_CALENDARIO).ToArray();
        }

        [Fact]
        public void listar_pages_a_students_events_up_to_the_end_of_the_last_day_and_gets_one()
        {
            long aluno = Banco.novoId(), e1 = Banco.novoId(), e2 = Banco.novoId(), e3 = Banco.novoId();
            Banco.sql("INSERT INTO TB_CALENDARIO (ID_CALENDARIO, DT_EVENTO, NR_DIA, DS_EVENTO, ID_SITUACAO, CD_TIPO, ID_ALUNO) VALUES ("
                + e1 + ", '2087-05-10 09:00:00', 10, 'Evento " + e1 + "', 1, 1, " + aluno + "), ("
                + e2 + ", '2087-05-20 15:00:00', 20, 'Evento " + e2 + "', 1, 1, " + aluno + "), ("
                + e3 + ", '2087-05-21 08:00:00', 21, 'Evento " + e3 + "', 1, 1, " + aluno + ")");

            calendario c = new calendario();
            // Dates are dd/MM/yyyy text; e2 at 15:00 on 20 May is kept, so the end date covers the
            // whole last day, while e3 on the 21st is out; descending gives e2 then e1.
            WISELista<tb_calendario> lista = c.listar(new WISEPaginacao() { primeiro = 1 },
                new WISEFiltro() { dt_ini = "01/05/2087", dt_fim = "20/05/2087", ordenacao = "DT_EVENTO desc" }, new tb_calendario() { ID_ALUNO = aluno });
            Assert.Equal(new long?[] { e2, e1 }, ids(lista.list));
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { lista.paginacao.primeiro, lista.paginacao.ultimo, lista.paginacao.quantidade, lista.paginacao.total });

            tb_calendario um = c.listar(e3);
            Assert.Equal("Evento " + e3, um.DS_EVENTO);
            Assert.Equal(new DateTime(2087, 5, 21, 8, 0, 0), um.DT_EVENTO);
            // NR_DIA is read back as the day stored, 21.
            Assert.Equal(new long?[] { aluno, 21 }, new[] { um.ID_ALUNO, um.NR_DIA });
            Assert.Null(c.listar(Banco.novoId()));
        }

        [Fact]
        public void listar_narrows_by_situation_and_type_and_without_a_student_keeps_to_shared_events()
        {
            long aluno = Banco.novoId(), e1 = Banco.novoId(), e2 = Banco.novoId(), e3 = Banco.novoId(), comum = Banco.novoId();
            Banco.sql("INSERT INTO TB_CALENDARIO (ID_CALENDARIO, DT_EVENTO, ID_SITUACAO, CD_TIPO, ID_ALUNO) VALUES ("
                + e1 + ", '2087-07-01', 1, 1, " + aluno + "), (" + e2 + ", '2087-07-02', 2, 1, " + aluno + "), (" + e3 + ", '2087-07-03', 1, 2, " + aluno + "), ("
                + comum + ", '2087-07-04', 1, 1, 0)");

            calendario c = new calendario();
            // Situation 2 leaves e2 and type 2 leaves e3, each within this student's rows.
            Assert.Equal(new long?[] { e2 }, ids(c.listar(null, null, new tb_calendario() { ID_ALUNO = aluno, ID_SITUACAO = 2 }).list));
            Assert.Equal(new long?[] { e3 }, ids(c.listar(null, null, new tb_calendario() { ID_ALUNO = aluno, CD_TIPO = 2 }).list));

            // With no student only shared rows (ID_ALUNO 0) are searched, so comum is in and this
            // student's e1 is not.
            long?[] julho = ids(c.listar(null, new WISEFiltro() { dt_ini = "01/07/2087", dt_fim = "04/07/2087" }, new tb_calendario()).list);
            Assert.Contains(comum, julho);
            Assert.DoesNotContain(e1, julho);
        }

        [Fact]
        public void listar_since_a_date_gives_the_shared_events_then_the_students_own()
        {
            long aluno = Banco.novoId(), outro = Banco.novoId(), comum = Banco.novoId(), antigo = Banco.novoId(), proprio = Banco.novoId(), alheio = Banco.novoId();
            // proprio changed 3 January, comum 2 January, antigo 31 December 2085, before the
            // cutoff; alheio belongs to another student.
            Banco.sql("INSERT INTO TB_CALENDARIO (ID_CALENDARIO, DT_EVENTO, ID_ALUNO, DH_ALT) VALUES ("
                + proprio + ", '2086-01-01', " + aluno + ", '2086-01-03'), (" + comum + ", '2086-02-01', 0, '2086-01-02'), ("
                + antigo + ", '2086-02-01', 0, '2085-12-31'), (" + alheio + ", '2086-01-01', " + outro + ", '2086-01-03')");

            // The cutoff applies to DH_ALT, not DT_EVENTO: antigo's event date is after 1 January
            // 2086 but its change time is before, and it is left out.
            long?[] lista = ids(new calendario().listar(aluno, new DateTime(2086, 1, 1)));
            Assert.Contains(comum, lista);
            Assert.Contains(proprio, lista);
            // Shared events are expected before the student's own.
            Assert.True(Array.IndexOf(lista, comum) < Array.IndexOf(lista, proprio));
            Assert.DoesNotContain(antigo, lista);
            Assert.DoesNotContain(alheio, lista);
        }

        [Fact]
        public void listar_a_month_gives_the_shared_events_then_the_students_own_from_its_first_to_its_last_day()
        {
            long aluno = Banco.novoId(), jan = Banco.novoId(), primeiro = Banco.novoId(), ultimo = Banco.novoId(), mar = Banco.novoId(), proprio = Banco.novoId();
            // jan (31 Jan 23:00) and mar (1 March 00:00) fall just outside February; 2088 is a
            // leap year, so 29 February 18:00 is on its last day.
            Banco.sql("INSERT INTO TB_CALENDARIO (ID_CALENDARIO, DT_EVENTO, ID_ALUNO) VALUES (" + jan + ", '2088-01-31 23:00:00', 0), ("
                + primeiro + ", '2088-02-01 00:00:00', 0), (" + ultimo + ", '2088-02-29 18:00:00', 0), (" + mar + ", '2088-03-01 00:00:00', 0), ("
                + proprio + ", '2088-02-10 00:00:00', " + aluno + ")");

            // Arguments are the student, then the month, then the year.
            long?[] lista = ids(new calendario().listar(aluno, 2, 2088));
            // Where keeps only this test's ids, in result order: the shared first and last days,
            // then the student's own.
            Assert.Equal(new long?[] { primeiro, ultimo, proprio }, lista.Where(id => id == jan || id == primeiro || id == ultimo || id == mar || id == proprio));
        }

        [Fact]
        public void attendance_days_come_as_events_and_as_calendar_days_typed_by_their_code()
        {
            long cgm = Banco.novoId();
            // Three March days with codes S, N and X, and one April day that the March query must
            // skip.
            Banco.sql("INSERT INTO cdb_diario (CGM, DATA, SITUACAO, DESCRICAO) VALUES (" + cgm + ", '2085-03-05', 'S', 'Aula 5'), ("
                + cgm + ", '2085-03-10', 'N', 'Aula 10'), (" + cgm + ", '2085-03-20', 'X', 'Aula 20'), (" + cgm + ", '2085-04-01', 'A', 'Aula abril')");

            calendario c = new calendario();
            var eventos = c.listarFromSQL(cgm, 3, 2085);
            // Events get ids counted from 1000 in day order, not ids from the table.
            Assert.Equal(new long?[] { 1000, 1001, 1002 }, ids(eventos));
            // Each SITUACAO code is expected to give a type: S gives 3, N gives 6 and X gives 2.
            Assert.Equal(new int?[] { 3, 6, 2 }, eventos.Select(e => e.CD_TIPO));
            Assert.Equal(new long?[] { 5, 10, 20 }, eventos.Select(e => e.NR_DIA));
            // Each event carries the month, the year, the cgm as student id and situation 1.
            Assert.All(eventos, e => Assert.Equal(new long?[] { 3, 2085, cgm, 1 }, new[] { e.NR_MES, e.NR_ANO, e.ID_ALUNO, e.ID_SITUACAO }));
            Assert.Equal("Aula 10", eventos[1].DS_EVENTO);

            // listar_aula gives the same days as plain day objects, with the same type codes and
            // event_tipo 1.
            var dias = c.listar_aula(cgm, 3, 2085);
            Assert.Equal(new[] { 3, 6, 2 }, dias.Select(d => d.tipo));
            Assert.Equal(new[] { 5, 10, 20 }, dias.Select(d => d.dia));
            Assert.All(dias, d => Assert.Equal(new long[] { 3, 2085, cgm, 1 }, new long[] { d.mes, d.ano, d.id_aluno, d.event_tipo }));
            Assert.Equal("Aula 20", dias[2].descr);
        }
    

        [Fact]
        public void salvar_inserts_an_event_on_its_day_then_changes_it()
        {
            calendario c = new calendario();
            c.setsessao(seg_sessaoTests.admin());
            long aluno = Banco.novoId();
            // The date text is read day first, 9 March 2031; the save fills day, month and year
            // and stores the description in upper case.
            long id = c.salvar(new tb_calendario() { DT_EVENTO_TEXT = "09/03/2031", DS_EVENTO = "prova", ID_SITUACAO = 1, CD_TIPO = 1, ID_ALUNO = aluno });

            tb_calendario salvo = c.listar(id);
            Assert.Equal(new DateTime(2031, 3, 9), salvo.DT_EVENTO);
            Assert.Equal(new long?[] { 9, 3, 2031 }, new[] { salvo.NR_DIA, salvo.NR_MES, salvo.NR_ANO });
            Assert.Equal("PROVA", salvo.DS_EVENTO);
            Assert.Equal(aluno, salvo.ID_ALUNO);

            // The update gives no date text and no student; the test then checks only the
            // description and situation.
            c.salvar(new tb_calendario() { ID_CALENDARIO = id, DS_EVENTO = "feriado", ID_SITUACAO = 2, CD_TIPO = 1 });
            salvo = c.listar(id);
            Assert.Equal("FERIADO", salvo.DS_EVENTO);
            Assert.Equal(2, salvo.ID_SITUACAO);
        }
    }
}
