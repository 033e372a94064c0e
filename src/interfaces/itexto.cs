/*
 * Contract for tb_mytext with the listar, salvar, option-list and alterar_corrigir shape of
 * irecording. It adds four members keyed by id_aluno and an int id_turma: a paged list of Texto,
 * the MemoClassPercent and MemoClassBadge summaries, and salvar_last_fetched_date, which also
 * takes an int tipo.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface itexto
    {
        WISESelect selectlistOrdenacao();
        tb_mytext listar(long ID);
        WISELista<tb_mytext> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null);
        long salvar(tb_mytext texto);
        WISESelect selectlistNivel();
        tb_mytext alterar_corrigir(long ID);
        List<Texto> listar_my_text(long id_aluno, int page,int id_turma);
        MemoClassPercent memo_class_percent(long id_aluno, int id_turma);
        MemoClassBadge memo_class_badge(long id_aluno, int id_turma);
        int salvar_last_fetched_date(long id_aluno, int id_turma, int tipo);
    }
}
