/*
 * Declares tb_dispositivo operations: option lists, a lookup by ID, a paged listing with optional
 * arguments, and two saves returning long.
 */
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface idispositivo
    {
        /// <summary>
        /// Returns a plain List&lt;SelectValue&gt;, unlike the WISESelect returned by
        /// selectlistOrdenacao.
        /// </summary>
        List<SelectValue> selectlistSituacao();
        WISESelect selectlistOrdenacao();
        tb_dispositivo listar(long ID);
        WISELista<tb_dispositivo> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_dispositivo dispositivo = null);
        long salvar(tb_dispositivo dispositivo);
        /// <summary>
        /// Takes DeviceDetails rather than a tb_dispositivo.
        /// </summary>
        long fcm_salvar(DeviceDetails dispositivo);
    }
}
