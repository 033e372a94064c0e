/*
 * Declares the contract for tb_calendario data: WISESelect option lists, and lookups by ID, by
 * ID_ALUNO with a DateTime, or by ID_ALUNO with MES and ANO. It also has a save, plus lists of
 * CalendarEncontroAluno and CalendarAluno.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using fentera.comum;
using fentera.entity;

namespace fentera.interfaces
{
    public interface icalendario
    {
        WISESelect selectlistOrdenacao();
        WISESelect selectlistSituacao();
        WISESelect selectlistTipo();
        entity.tb_calendario listar(long ID);
        entity.WISELista<tb_calendario> listar(entity.WISEPaginacao pag = null, entity.WISEFiltro filtro = null, tb_calendario calendario = null);
        List<tb_calendario> listar(long ID_ALUNO, DateTime DT_REF);
        List<tb_calendario> listar(long ID_ALUNO, long MES, long ANO);
        /// <summary>
        /// Takes the same arguments and returns the same type as the listar overload above it.
        /// </summary>
        List<tb_calendario> listarFromSQL(long ID_ALUNO, long MES, long ANO);
        long salvar(tb_calendario calendario);
        /// <summary>
        /// Takes MES and ANO as int, while the listar overloads take long.
        /// </summary>
        List<CalendarEncontroAluno> listar_encontro(long ID_ALUNO, int MES, int ANO);
        List<CalendarAluno> listar_aula(long ID_ALUNO, int MES, int ANO);
    }
}
