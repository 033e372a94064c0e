/*
 * Contract for tb_professor: two WISESelect option lists, listar by ID or by optional paging,
 * filter and example, and registrar and salvar, which both return a long.
 */
using System.Data;
using System.Linq;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iprofessor
    {
        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();
        tb_professor listar(long ID);
        WISELista<tb_professor> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_professor professor = null);
        /// <summary>
        /// registrar takes an int ID, whereas listar takes a long one.
        /// </summary>
        long registrar(int ID);
        long salvar(tb_professor professor);
    }
}
