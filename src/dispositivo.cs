/*
 * Reads and writes device records. Reads build a dbquery over TB_DISPOSITIVO joined to
 * TB_DISPOSITIVO_SIT, and saves call procedures in PCK_POR_MOBILE. Each query and save first
 * clears the parameter list of the shared DB object and then adds its own parameters, so calls on
 * one instance must not interleave. Both listar overloads go through _query_, which adds equality
 * filters from a sample entity, a checked or default ordering, and an optional row window. salvar
 * picks insert or token update by whether the entity already has an ID.
 */
using System;
using fentera.entity;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Data;

namespace fentera.negocio
{
    public class dispositivo : BaseNegocio, interfaces.idispositivo
    {
        /// <summary>
        /// The options come straight from TB_DISPOSITIVO_SIT, sorted by description, with
        /// ID_SITUACAO as the value and DS_SITUACAO as the text.
        /// </summary>
        public List<SelectValue> selectlistSituacao()
        {
            return SelectValue.CreateList(_query_situacao(), "ID_SITUACAO", "DS_SITUACAO");
        }

        /// <summary>
        /// Each value is a "column direction" pair, and _ordenacao_valida accepts exactly these six
        /// strings, so a new option here also needs that check widened.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect list = new WISESelect();
            list.Add(new SelectValue() { value = "DS_SITUACAO asc", text = "Situação (asc)" });
            list.Add(new SelectValue() { value = "DS_SITUACAO desc", text = "Situação (desc)" });
            list.Add(new SelectValue() { value = "DT_ULT_LOGIN asc", text = "Último Login (asc)" });
            list.Add(new SelectValue() { value = "DT_ULT_LOGIN desc", text = "Último Login (desc)" });
            list.Add(new SelectValue() { value = "DEV_PLATFORM asc", text = "Plataforma (asc)" });
            list.Add(new SelectValue() { value = "DEV_PLATFORM desc", text = "Plataforma (desc)" });
            return list;
        }


        /// <summary>
        /// Loads one device by passing _query_ a sample entity that carries only the ID, with no
        /// paging and no ordering filter.
        /// </summary>
        public tb_dispositivo listar(long ID)
        {
            return tb_dispositivo.Create(_query_(null, null, new tb_dispositivo() { ID_DISPOSITIVO = ID }));
        }
        /// <summary>
        /// With pag, the paging block is read from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL
        /// columns of the first row, since only then does _query_ turn on dbquery paging. Without
        /// pag, the counts come from the row count: 7 rows gives 1, 7, 7, 7.
        /// </summary>
        public WISELista<tb_dispositivo> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_dispositivo dispositivo = null)
        {
            WISELista<tb_dispositivo> ret = new WISELista<tb_dispositivo>();
            DataTable dt = _query_(pag, filtro, dispositivo);
            ret.list = tb_dispositivo.CreateList(dt);
            ret.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    ret.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    ret.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    ret.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    ret.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    ret.paginacao.primeiro = 1;
                    ret.paginacao.ultimo = dt.Rows.Count;
                    ret.paginacao.quantidade = ret.paginacao.ultimo;
                    ret.paginacao.total = ret.paginacao.ultimo;
                }
                // Ordering options are attached only when rows came back. An empty result leaves
                // listOrdenacao unset and sets every count to zero.
                ret.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                ret.paginacao.primeiro = 0;
                ret.paginacao.ultimo = 0;
                ret.paginacao.quantidade = 0;
                ret.paginacao.total = 0;
            }
            return ret;
        }
        /// <summary>
        /// A null ID_DISPOSITIVO means a new device and goes to _insert. Otherwise only the FCM
        /// token of that ID is updated. Both paths return the long from ExecuteProcedure.
        /// </summary>
        public long salvar(tb_dispositivo dispositivo)
        {
            if (!dispositivo.ID_DISPOSITIVO.HasValue)
                return _insert(dispositivo);
            else
                return _update_token(dispositivo);
        }

        private DataTable _query_(WISEPaginacao pag, WISEFiltro filtro, tb_dispositivo dispositivo = null)
        {
            // Clearing first drops any parameters left on the shared DB object by an earlier call.
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("TB_DISPOSITIVO");
            query.Campo_Add("ID_DISPOSITIVO");
            query.Campo_Add("DEV_UUID");
            query.Campo_Add("DEV_SERIAL");
            query.Campo_Add("DEV_MANUFACTURER");
            query.Campo_Add("DEV_MODEL");
            query.Campo_Add("DEV_VERSION");
            query.Campo_Add("DEV_PLATFORM");
            query.Campo_Add("DS_ULT_LOGIN");
            query.Campo_Add("DT_ULT_LOGIN");
            query.Campo_Add("CD_ULT_PASSPORT");
            query.Campo_Add("DS_FCM_TOKEN");
            query.Campo_Add("ID_SITUACAO");

            if (dispositivo != null)
            {
                // The ID equality filter is added for every sample entity, whatever its ID holds.
                // Platform is filtered only when not blank, and situation only when above 0.
                DB.ParameterAdd("TB_DISPOSITIVO.ID_DISPOSITIVO", dispositivo.ID_DISPOSITIVO);
                query.filtroAdd("ID_DISPOSITIVO", ralvelin.com.conexao.dbquery.tipoFiltro.igual);
                if (!string.IsNullOrWhiteSpace(dispositivo.DEV_PLATFORM))
                {
                    DB.ParameterAdd("TB_DISPOSITIVO.DEV_PLATFORM", dispositivo.DEV_PLATFORM);
                    query.filtroAdd("DEV_PLATFORM", ralvelin.com.conexao.dbquery.tipoFiltro.igual);
                }
                if (dispositivo.ID_SITUACAO != null&& dispositivo.ID_SITUACAO > 0)
                {
                    DB.ParameterAdd("TB_DISPOSITIVO.ID_SITUACAO", dispositivo.ID_SITUACAO);
                    query.filtroAdd("ID_SITUACAO", ralvelin.com.conexao.dbquery.tipoFiltro.igual);
                }
            }

            // The situation table is joined on ID_SITUACAO so that each row also carries
            // DS_SITUACAO.
            query.TabelaAdd("TB_DISPOSITIVO_SIT");
            query.Campo_Add("DS_SITUACAO");
            query.refer_Add("ID_SITUACAO", "ID_SITUACAO", "TB_DISPOSITIVO");

            // Only an ordering accepted by _ordenacao_valida reaches the split, so ord always has
            // two parts here. Anything else falls back to the most recent login first.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao))
            {
                string[] ord = filtro.ordenacao.Split(' ');
                query.Ordenacao_Add(ord[0], ord[1]);
            } else
                query.Ordenacao_Add("TB_DISPOSITIVO.DT_ULT_LOGIN", "desc");

            if (pag != null)
            {
                query.paginacao = true;
                // A negative start is reset to 1, and the window end is the start plus 100. For
                // example, a start of 1 passes 1 and 101 to dbquery.
                if (pag.primeiro < 0) pag.primeiro = 1;
                query.paginacaoini = pag.primeiro;
                query.paginacaofim = pag.primeiro + 100;
            }
            return this.DB.ExecuteQuery(query);
        }
        /// <summary>
        /// Accepts only "field direction" with one space between them. The field must be
        /// DS_SITUACAO, DT_ULT_LOGIN or DEV_PLATFORM, and the direction lowercase asc or desc.
        /// "DT_ULT_LOGIN DESC" or a double space fails.
        /// </summary>
        private static bool _ordenacao_valida(string ordenacao)
        {
            string[] ord = ordenacao.Split(' ');
            if (ord.Length != 2)
                return false;
            string campo = ord[0];
            string direcao = ord[1];
            return (campo == "DS_SITUACAO" || campo == "DT_ULT_LOGIN" || campo == "DEV_PLATFORM")
                && (direcao == "asc" || direcao == "desc");
        }
        private DataTable _query_situacao()
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("TB_DISPOSITIVO_SIT");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("DS_SITUACAO");
            query.Ordenacao_Add("DS_SITUACAO", "asc");
            return DB.ExecuteQuery(query);
        }

        /// <summary>
        /// Registers a new device under the current passport with its hardware and platform fields.
        /// The FCM token and situation of the entity are not sent.
        /// </summary>
        private long _insert(tb_dispositivo dispositivo)
        {
            string cmd = "PCK_POR_MOBILE.DISPOSITIVO_SALVAR_NOVO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_DEV_UUID", dispositivo.DEV_UUID);
            DB.ParameterAdd("P_DEV_SERIAL", dispositivo.DEV_SERIAL);
            DB.ParameterAdd("P_DEV_MANUFACTURER", dispositivo.DEV_MANUFACTURER);
            DB.ParameterAdd("P_DEV_MODEL", dispositivo.DEV_MODEL);
            DB.ParameterAdd("P_DEV_VERSION", dispositivo.DEV_VERSION);
            DB.ParameterAdd("P_DEV_PLATFORM", dispositivo.DEV_PLATFORM);
            return ExecuteProcedure(cmd);
        }
        /// <summary>
        /// Sends only the passport, the device ID and the FCM token. The other fields of the entity
        /// are ignored.
        /// </summary>
        private long _update_token(tb_dispositivo dispositivo)
        {
            string cmd = "PCK_POR_MOBILE.DISPOSITIVO_SALVAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_DISPOSITIVO", dispositivo.ID_DISPOSITIVO);
            DB.ParameterAdd("P_DS_FCM_TOKEN", dispositivo.DS_FCM_TOKEN);
            return ExecuteProcedure(cmd);
        }

        /// <summary>
        /// Sends the device fields, FCM token and id_aluno in one procedure call. Unlike _insert
        /// and _update_token, it returns the result of ExecuteNonQueryProc.
        /// </summary>
        public long fcm_salvar(DeviceDetails dispositivo)
        {
            string cmd = "PCK_POR_MOBILE.DISPOSITIVO_FCM_SALVAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_DEV_UUID", dispositivo.uuid);
            DB.ParameterAdd("P_DEV_SERIAL", dispositivo.serial);
            DB.ParameterAdd("P_DEV_MANUFACTURER", dispositivo.manufacturer);
            DB.ParameterAdd("P_DEV_MODEL", dispositivo.devmodel);
            DB.ParameterAdd("P_DEV_VERSION", dispositivo.version);
            DB.ParameterAdd("P_DEV_PLATFORM", dispositivo.platform);
            DB.ParameterAdd("P_DS_FCM_TOKEN", dispositivo.fcm_token);
            DB.ParameterAdd("P_ID_ALUNO", dispositivo.id_aluno);
            return ExecuteNonQueryProc(cmd);
        }
    }
}
