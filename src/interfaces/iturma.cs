/*
 * Contract for tb_turma: two WISESelect option lists, listar by ID, by optional paging, filter and
 * example, or with no argument, listarByProfessor for an ID_PROFESSOR, and relatorio_turmas, which
 * returns a byte array.
 */
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iturma
    {
        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();
        tb_turma listar(long ID);
        WISELista<tb_turma> listarByProfessor(long ID_PROFESSOR);
        WISELista<tb_turma> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_turma turma = null);
        /// <summary>
        /// A call listar() binds here rather than to the paged overload, because C# prefers a
        /// candidate that needs no default arguments filled in.
        /// </summary>
        WISELista<tb_turma> listar();
        byte[] relatorio_turmas(long ID_PROFESSOR);
    }
}
