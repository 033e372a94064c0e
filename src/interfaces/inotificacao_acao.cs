/*
 * Contract for tb_notificacao_acao: selectlistTipoAcao and selectlistIcone return WISESelect
 * lists, three listar overloads read by ID, by optional paging, filter and example, or by ID_ALUNO
 * and DH_REF, and salvar returns a long.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotificacao_acao
    {
        WISESelect selectlistTipoAcao();
        WISESelect selectlistIcone();
        tb_notificacao_acao listar(long ID);
        WISELista<tb_notificacao_acao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao_acao notificacao_acao = null);
        List<tb_notificacao_acao> listar(long ID_ALUNO, DateTime DH_REF);
        long salvar(tb_notificacao_acao notificacao_acao);
    }
}
