/*
 * Checks the dispositivo class on TB_DISPOSITIVO rows, each inserted with a UUID built from its
 * id, a platform, a situation and a last login time. Each test narrows its lists by a platform
 * that holds its own id, so other tests' rows stay out. Lists come back newest login first, and
 * each page reports first, last, count and total. Saving through a session inserts or changes a
 * device, and fcm_salvar finds a device by UUID and ties it to a student.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class dispositivoTests
    {
        private static long aparelho(string plataforma, int situacao, string ultLogin)
        {
            long id = Banco.novoId();
            Banco.sql("INSERT INTO TB_DISPOSITIVO (ID_DISPOSITIVO, DEV_UUID, DEV_PLATFORM, ID_SITUACAO, DT_ULT_LOGIN) VALUES (" + id + ", 'Uuid " + id + "', '" + plataforma + "', " + situacao + ", '" + ultLogin + "')");
            return id;
        }

        [Fact]
        public void the_situation_pick_list_reads_the_situation_table()
        {
            long sit = Banco.novoId();
            Banco.sql("INSERT INTO TB_DISPOSITIVO_SIT (ID_SITUACAO, DS_SITUACAO) VALUES (" + sit + ", 'Sit " + sit + "')");

            // The pick list gives the situation id, as text, in value and its description in text.
            Assert.Contains(new dispositivo().selectlistSituacao(), s => s.value == sit.ToString() && s.text == "Sit " + sit);
        }

        [Fact]
        public void searches_and_pages_devices_and_gets_one_with_its_situation()
        {
            string plataforma = "Plat " + Banco.novoId();
            long antigo = aparelho(plataforma, 1, "2030-01-01 10:00:00");
            long recente = aparelho(plataforma, 2, "2030-02-01 10:00:00");
            // Same kind of row on another platform, so the platform filter has to drop it.
            aparelho("Outra " + Banco.novoId(), 1, "2030-03-01 10:00:00");

            dispositivo d = new dispositivo();
            tb_dispositivo um = d.listar(antigo);
            Assert.Equal("Uuid " + antigo, um.DEV_UUID);
            // Situation 1 comes back with the description ATIVO, read together with the device
            // row.
            Assert.Equal("ATIVO", um.DS_SITUACAO);

            // Newest login first; the page starting at 2 holds only the second of the two.
            WISELista<tb_dispositivo> todos = d.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_dispositivo() { DEV_PLATFORM = plataforma });
            Assert.Equal(new long?[] { recente, antigo }, todos.list.Select(x => x.ID_DISPOSITIVO));
            Assert.Equal(2, todos.paginacao.total);
            Assert.NotEmpty(todos.listOrdenacao);
            WISELista<tb_dispositivo> segunda = d.listar(new WISEPaginacao() { primeiro = 2 }, null, new tb_dispositivo() { DEV_PLATFORM = plataforma });
            Assert.Equal(antigo, segunda.list.Single().ID_DISPOSITIVO);
            // The second page starts and ends at row 2 and holds one row out of two.
            Assert.Equal(new[] { 2, 2, 1, 2 }, new[] { segunda.paginacao.primeiro, segunda.paginacao.ultimo, segunda.paginacao.quantidade, segunda.paginacao.total });
        }

        [Fact]
        public void the_situation_filter_narrows_only_above_zero_and_only_listed_orderings_apply()
        {
            string plataforma = "Plat " + Banco.novoId();
            long antigo = aparelho(plataforma, 1, "2030-01-01 10:00:00");
            long recente = aparelho(plataforma, 2, "2030-02-01 10:00:00");

            dispositivo d = new dispositivo();
            Assert.Equal(new long?[] { recente }, d.listar(null, null, new tb_dispositivo() { DEV_PLATFORM = plataforma, ID_SITUACAO = 2 }).list.Select(x => x.ID_DISPOSITIVO));
            // A situation of 0 is not used as a filter, so both devices come back.
            Assert.Equal(2, d.listar(null, null, new tb_dispositivo() { DEV_PLATFORM = plataforma, ID_SITUACAO = 0 }).list.Count);

            var amostra = new tb_dispositivo() { DEV_PLATFORM = plataforma };
            Assert.Equal(new long?[] { antigo, recente }, d.listar(null, new WISEFiltro() { ordenacao = "DT_ULT_LOGIN asc" }, amostra).list.Select(x => x.ID_DISPOSITIVO));
            // Ordering by ID_DISPOSITIVO is not accepted, so the default of newest login first
            // stays.
            Assert.Equal(new long?[] { recente, antigo }, d.listar(null, new WISEFiltro() { ordenacao = "ID_DISPOSITIVO asc" }, amostra).list.Select(x => x.ID_DISPOSITIVO));
        }
    

        [Fact]
        public void salvar_inserts_a_device_then_changes_its_token_and_fcm_salvar_links_it_to_a_student()
        {
            dispositivo d = new dispositivo();
            d.setsessao(seg_sessaoTests.admin());
            string uuid = "uuid-" + Banco.novoId();
            // Without ID_DISPOSITIVO, salvar inserts a row and returns the new id. With the id
            // set, as below, it changes that row.
            long id = d.salvar(new tb_dispositivo() { DEV_UUID = uuid, DEV_PLATFORM = "android", DEV_MODEL = "X1" });
            Assert.Equal(uuid, d.listar(id).DEV_UUID);

            d.salvar(new tb_dispositivo() { ID_DISPOSITIVO = id, DS_FCM_TOKEN = "token-1" });
            Assert.Equal("token-1", d.listar(id).DS_FCM_TOKEN);

            long aluno = Banco.novoId();
            Banco.sql("INSERT INTO TB_ALUNO (ID_ALUNO, DS_NOME) VALUES (" + aluno + ", 'Aluno " + aluno + "')");
            // fcm_salvar finds the device by UUID, overwrites its token and platform, and writes
            // the device id into the student's TB_ALUNO row.
            d.fcm_salvar(new DeviceDetails() { uuid = uuid, platform = "ios", fcm_token = "token-2", id_aluno = aluno });
            Assert.Equal("token-2", d.listar(id).DS_FCM_TOKEN);
            Assert.Equal("ios", d.listar(id).DEV_PLATFORM);
            Assert.Equal(id, Convert.ToInt64(Banco.sql("SELECT ID_DISPOSITIVO FROM TB_ALUNO WHERE ID_ALUNO = " + aluno).Rows[0][0]));
        }
    }
}
