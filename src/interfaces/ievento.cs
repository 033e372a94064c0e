/*
 * Declares tb_evento operations: option lists, lookups by ID or by ID_USUARIO with a date, and a
 * paged listing with optional arguments. It also declares tb_evento_aluno listings, a save, and
 * inscrever and cancelar, which take an ID_EVENTO and ID_ALUNO pair.
 */
using System.Collections.Generic;
using System;

namespace fentera.interfaces
{
    public interface ievento
    {
        fentera.entity.WISESelect selectlistSituacao();
        fentera.entity.WISESelect selectlistOrdenacao();
        entity.tb_evento listar(long ID);
        List<entity.tb_evento> listar(long ID_USUARIO, DateTime DT_REF);
        entity.WISELista<entity.tb_evento> listar(entity.WISEPaginacao pag = null, entity.WISEFiltro filtro = null, entity.tb_evento evento = null);
        entity.WISELista<entity.tb_evento_aluno> listarAlunos(long ID_EVENTO);
        long salvar(entity.tb_evento evento);
        List<entity.tb_evento_aluno> listarEventosInscritos(long ID_ALUNO, DateTime DH_REF);
        long inscrever(long ID_EVENTO, long ID_ALUNO);
        long cancelar(long ID_EVENTO, long ID_ALUNO);
        /// <summary>
        /// Takes alunoId as an int, where the other members take long ids.
        /// </summary>
        System.Data.DataTable listar_events(int alunoId,DateTime dtRef);
    }
}
