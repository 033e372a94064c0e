/*
 * Contract for tb_seg_usuario: three WISESelect option lists, listar by ID or by optional paging,
 * filter and example, salvar returning a long, and three password members, trocarsenha,
 * resetarsenha and enviarsenha, that each return a bool.
 */
using System.Data;
using System;
using fentera.comum;
using fentera.entity;
using fentera.models;

namespace fentera.interfaces
{
    public interface iseg_usuario
    {
        /// <summary>
        /// The tb_seg_usuario argument is optional and null by default.
        /// </summary>
        fentera.entity.WISESelect selectlist(fentera.entity.tb_seg_usuario param = null);
        fentera.entity.WISESelect selectlistUsuarioSituacao();
        fentera.entity.WISESelect selectlistOrdenacao();
        WISELista<tb_seg_usuario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_seg_usuario param = null);
        tb_seg_usuario listar(long ID);
        long salvar(tb_seg_usuario param);
        bool trocarsenha(long ID_USUARIO, string SENHA_ATUAL, string SENHA_NOVA);
        bool resetarsenha(long ID_USUARIO);
        bool enviarsenha(long ID_USUARIO, long tipoenvio);
    }
}
