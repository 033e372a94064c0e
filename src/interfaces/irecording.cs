/*
 * Contract for tb_recording: selectlistOrdenacao and selectlistNivel return WISESelect lists,
 * listar reads by ID or by optional paging, filter and example, salvar returns a long, and
 * alterar_corrigir returns one tb_recording for an ID.
 */
using System.Data;
using System;
using fentera.entity;
using fentera.negocio;

namespace fentera.interfaces
{
    public interface irecording
    {
        WISESelect selectlistOrdenacao();
        tb_recording listar(long ID);
        WISELista<fentera.entity.tb_recording> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_recording recording = null);
        long salvar(fentera.entity.tb_recording texto);
        WISESelect selectlistNivel();
        tb_recording alterar_corrigir(long ID);
    }
}
