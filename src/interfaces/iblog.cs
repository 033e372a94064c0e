/*
 * Declares tb_blog operations: a lookup by ID, a paged listing with optional arguments, a
 * DateTime-based list, a save returning long, and listar_blogs returning a raw DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iblog
    {
        tb_blog listar(long ID);
        WISELista<tb_blog> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_blog blog = null);
        List<tb_blog> listar(DateTime DH_REF);
        long salvar(tb_blog blog);
        DataTable listar_blogs(DateTime dtRef);
    }
}
