/*
 * Three listing queries keyed by ID_ALUNO, which is an int in listar but a long in the other two;
 * only listar_aluno_nota takes a PAGE.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inota_aluno
    {
        WISELista<cdb_boletim> listar(int ID_ALUNO, DateTime dataRef);
        List<AlunoNota> listar_aluno_nota(long ID_ALUNO,int PAGE);
        List<cdb_boletim> listar_nota(long ID_ALUNO);
    }
}
