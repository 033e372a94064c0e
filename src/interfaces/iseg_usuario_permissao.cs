/*
 * Contract over vw_seg_usuario_permissao: listar gives the rows of an ID_USUARIO or the single row
 * for an ID_USUARIO and ID_PERMISSAO pair, and salvar writes one and returns a long.
 */
using System.Data;
using System;
using fentera.entity;
using fentera.models;

namespace fentera.interfaces
{
    public interface iseg_usuario_permissao
    {
        WISELista<vw_seg_usuario_permissao> listar(long ID_USUARIO);
        vw_seg_usuario_permissao listar(long ID_USUARIO, long ID_PERMISSAO);
        long salvar(vw_seg_usuario_permissao seg_usuario_permissao);
    }
}
