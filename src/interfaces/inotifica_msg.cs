/*
 * Contract for tb_notifica_msg with three listar overloads: one row by ID, a WISELista from
 * optional paging, filter and example arguments, or rows for an ID_ALUNO and DH_REF; salvar
 * answers a long.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotifica_msg
    {
        tb_notifica_msg listar(long ID);
        WISELista<tb_notifica_msg> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notifica_msg notifica_msg = null);
        List<tb_notifica_msg> listar(long ID_ALUNO, DateTime DH_REF);
        long salvar(tb_notifica_msg notifica_msg);
        List<NotificacaoMessage> listar_message(long id_notificacao, DateTime dt_ref);
    }
}
