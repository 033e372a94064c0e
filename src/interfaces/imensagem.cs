/*
 * Contract of three queries, each taking a single long id: one returns a list of
 * tb_mensagens_professor, and the other two return counts as long.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using fentera.comum;
using fentera.entity;

namespace fentera.interfaces
{
    public interface imensagem
    {
        List<tb_mensagens_professor> obtem_lista_mensagens_pendentes(long id_profesor);
        long obtem_qtd_pendentes_mytext(long id_professor);
        long obtem_qtd_pendentes_recording(long id_professor);
    }
}
