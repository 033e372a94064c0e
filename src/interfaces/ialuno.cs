/*
 * Declares the contract for tb_aluno data: WISESelect option lists, a lookup by ID, a paged
 * listing, and login, registration and save calls that return a tb_aluno or a long.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ialuno
    {
        WISESelect selectlistSituacao();
        WISESelect selectlistTipoMatricula();
        WISESelect selectlistCurso();
        WISESelect selectlistTurma();
        WISESelect turmaListNivalwise(int nivelId);
        WISESelect selectlistAccess(string tipo);
        WISESelect selectlistOrdenacao();
        tb_aluno listar(long ID);
        /// <summary>
        /// All three arguments default to null, so callers may omit paging, filter or the sample
        /// entity.
        /// </summary>
        WISELista<tb_aluno> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_aluno aluno = null);
        List<string> getUpdates(long ID_ALUNO);
        tb_aluno login(long ID_USUARIO, long ID_DISPOSITIVO, DateTime DT_REF);
        List<tb_turma> listarTurmas(long ID_ALUNO);
        tb_aluno register_aluno(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO);
        /// <summary>
        /// Differs from register_aluno only by the extra LINGUA argument at the end.
        /// </summary>
        tb_aluno register(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO, String LINGUA);
        long salvar(tb_aluno aluno);
        int update_lingua(long id_aluno, string lingua);
    }
}
