/*
 * Checks the evento class on TB_EVENTO rows inserted with a title, a situation, a date, 20 places,
 * a 19:00 start and a change time. Listing filters by title, situation and a date range given as
 * day/month/year text, and it orders newest date first unless another ordering is asked for. Other
 * calls read events or enrolments changed strictly after a time. Saving, enrolling and cancelling
 * go through an admin session, and cancelling keeps the enrolment row with another situation.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class eventoTests
    {
        /// <summary>
        /// dhAtu fills DH_ATU, the change time that the date-based lists compare against.
        /// </summary>
        private static long novoEvento(string titulo, int situacao, string data, string dhAtu = "2030-01-01 10:00:00")
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_EVENTO (ID_EVENTO, DS_TITULO, DS_EVENTO, FL_SITUACAO, NR_VAGAS, DT_EVENTO, HR_EVENTO, DH_ATU) VALUES ("
                + id + ", '" + titulo + "', 'Evento " + id + "', " + situacao + ", 20, '" + data + "', '19:00', '" + dhAtu + "')");
            return id;
        }

        private static long novoAluno()
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + id + ", 'Aluno " + id + "')");
            return id;
        }

        [Fact]
        public void gets_one_event_and_pages_the_events_by_title_and_situation()
        {
            // Each test puts a new id in its titles, so a title filter sees only that test's
            // events.
            string titulo = "Festa " + Banco.novoId();
            long ativo = novoEvento(titulo + " A", 1, "2030-05-10");
            long encerrado = novoEvento(titulo + " B", 3, "2030-05-20");

            evento e = new evento();
            tb_evento um = e.listar(ativo);
            Assert.Equal("Evento " + ativo, um.DS_EVENTO);
            Assert.Equal(20, um.NR_VAGAS);
            Assert.Equal(new DateTime(2030, 5, 10), um.DT_EVENTO);

            // Newest date first.
            WISELista<tb_evento> pagina = e.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_evento() { DS_TITULO = titulo });
            Assert.Equal(new long?[] { encerrado, ativo }, pagina.list.Select(x => x.ID_EVENTO));
            // One page of two rows: first row 1, last row 2, two rows shown out of two.
            Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });

            Assert.Equal(new long?[] { encerrado }, e.listar(null, null, new tb_evento() { DS_TITULO = titulo, FL_SITUACAO = 3 }).list.Select(x => x.ID_EVENTO));
            // Title ascending puts A before B, the reverse of the default date order.
            Assert.Equal(new long?[] { ativo, encerrado }, e.listar(null, new WISEFiltro() { ordenacao = "DS_TITULO asc" }, new tb_evento() { DS_TITULO = titulo }).list.Select(x => x.ID_EVENTO));
        }

        [Fact]
        public void the_date_range_keeps_events_between_the_bounds_the_whole_last_day_included()
        {
            string titulo = "Festa " + Banco.novoId();
            long marco = novoEvento(titulo, 1, "2032-03-15 20:00:00");
            long abril = novoEvento(titulo, 1, "2032-04-15 09:00:00");

            evento e = new evento();
            // Dates are written day/month/year.
            Func<WISEFiltro, long?[]> ids = f => e.listar(null, f, new tb_evento() { DS_TITULO = titulo }).list.Select(x => x.ID_EVENTO).ToArray();
            // The end bound covers the whole day, so the 20:00 event on the 15th is kept when
            // dt_fim is the 15th.
            Assert.Equal(new long?[] { marco }, ids(new WISEFiltro() { dt_ini = "01/03/2032", dt_fim = "15/03/2032" }));
            // Either bound works alone: a start alone keeps the April event, and an end alone
            // keeps the March one.
            Assert.Equal(new long?[] { abril }, ids(new WISEFiltro() { dt_ini = "01/04/2032" }));
            Assert.Equal(new long?[] { marco }, ids(new WISEFiltro() { dt_fim = "31/03/2032" }));
        }

        [Fact]
        public void lists_events_changed_after_a_date()
        {
            string titulo = "Festa " + Banco.novoId();
            long naData = novoEvento(titulo, 1, "2030-05-10", "2031-06-01 00:00:00");
            long depois = novoEvento(titulo, 1, "2030-05-10", "2031-06-01 00:00:01");

            // The comparison is strict: a change at exactly the given midnight is left out, while
            // one a second later is kept.
            var ids = new evento().listar(0, new DateTime(2031, 6, 1)).Select(x => x.ID_EVENTO).ToList();
            Assert.Contains(depois, ids);
            Assert.DoesNotContain(naData, ids);
        }

        [Fact]
        public void lists_an_events_students_with_names_and_a_students_enrolments_changed_after_a_date()
        {
            long ev = novoEvento("Festa " + Banco.novoId(), 1, "2030-05-10");
            long outroEv = novoEvento("Festa " + Banco.novoId(), 1, "2030-05-10");
            long aluno = novoAluno(), colega = novoAluno();
            // The student is enrolled in both events and the classmate only in ev, with situation
            // 2; the student's two enrolments were changed a day apart.
            Banco.sql("INSERT INTO TB_EVENTO_ALUNO (ID_EVENTO, ID_ALUNO, FL_SITUACAO, DH_ATU) VALUES ("
                + ev + ", " + aluno + ", 1, '2031-06-01 00:00:00'), ("
                + ev + ", " + colega + ", 2, '2031-06-01 00:00:00'), ("
                + outroEv + ", " + aluno + ", 1, '2031-06-02 00:00:00')");

            evento e = new evento();
            // All enrolments are listed whatever their situation, with each student's name taken
            // from TB_ALUNO.
            WISELista<tb_evento_aluno> alunos = e.listarAlunos(ev);
            Assert.Equal(2, alunos.list.Count);
            Assert.Equal(2, alunos.paginacao.total);
            Assert.Equal("Aluno " + colega, alunos.list.Single(x => x.ID_ALUNO == colega).DS_NOME);
            Assert.Equal(2, alunos.list.Single(x => x.ID_ALUNO == colega).FL_SITUACAO);

            // Only the enrolment changed after the given midnight counts, so the result is just
            // outroEv; with a date in January, both come back.
            Assert.Equal(new long?[] { outroEv }, e.listarEventosInscritos(aluno, new DateTime(2031, 6, 1)).Select(x => x.ID_EVENTO));
            Assert.Equal(2, e.listarEventosInscritos(aluno, new DateTime(2031, 1, 1)).Count);
        }
    

        [Fact]
        public void salvar_inserts_then_changes_an_event()
        {
            evento e = new evento();
            e.setsessao(seg_sessaoTests.admin());
            string titulo = "Festa " + Banco.novoId();
            // The date is given as DT_EVENTO_TEXT in day/month/year and is read back as DT_EVENTO.
            long id = e.salvar(new tb_evento() { DS_TITULO = titulo, DT_EVENTO_TEXT = "10/05/2030", HR_EVENTO = "19:00", FL_SITUACAO = 1, NR_VAGAS = 10 });
            Assert.Equal(new DateTime(2030, 5, 10), e.listar(id).DT_EVENTO);

            // With ID_EVENTO set, the same call changes the event instead of adding one.
            e.salvar(new tb_evento() { ID_EVENTO = id, DS_TITULO = titulo, DT_EVENTO_TEXT = "11/05/2030", FL_SITUACAO = 2, NR_VAGAS = 5 });
            tb_evento salvo = e.listar(id);
            Assert.Equal(new DateTime(2030, 5, 11), salvo.DT_EVENTO);
            Assert.Equal(5, salvo.NR_VAGAS);
        }

        [Fact]
        public void inscrever_then_cancelar_changes_the_enrolment_and_the_app_lists_it()
        {
            long ev = novoEvento("Festa " + Banco.novoId(), 1, "2030-05-10");
            long aluno = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            evento e = new evento();
            e.setsessao(seg_sessaoTests.admin());

            e.inscrever(ev, aluno);
            Assert.Equal(1, e.listarAlunos(ev).list.Single().FL_SITUACAO);
            Assert.Equal(1, e.listar(ev).NR_INSCRITOS);
            // listar_events gives a DataTable of events for the student, and FL_INSCRITO marks the
            // events the student is enrolled in.
            System.Data.DataRow linha = e.listar_events((int)aluno, DateTime.Now.AddMinutes(-1)).Rows.Cast<System.Data.DataRow>().Single(r => Convert.ToInt64(r["ID_EVENTO"]) == ev);
            Assert.Equal(1, Convert.ToInt32(linha["FL_INSCRITO"]));

            // Cancelling keeps the row but sets situation 2, and NR_INSCRITOS drops back to 0, so
            // situation 2 is not counted as enrolled.
            e.cancelar(ev, aluno);
            Assert.Equal(2, e.listarAlunos(ev).list.Single().FL_SITUACAO);
            Assert.Equal(0, e.listar(ev).NR_INSCRITOS);
        }
    }
}
