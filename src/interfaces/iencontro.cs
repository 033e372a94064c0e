/*
 * Declares encontro operations: listings for an id_aluno or from an Encontro sample, deletion and
 * invitation responses returning int, WISESelect option lists, professor lookups, and a save
 * taking ZoomEncontro.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iencontro
    {
        List<EncontroAluno> listar_encontro_aluno(long id_aluno, int id_turma, string search_text, int page);
        WISELista<Encontro> listar(Encontro encontro, int page_no);
        WISESelect selectlist_ordenacao();
        int delete_encontro(long id);
        int respond_encontro_invitar(long id_encontro, RespondInvitar model);
        WISESelect selectlist_recurrence();
        WISESelect selectlist_professor();
        Professor professor_detalhe(long id_usuario);
        /// <summary>
        /// This is the only member returning a raw DataTable; id_usuario defaults to null, so
        /// callers may omit it.
        /// </summary>
        DataTable get_professors(long? id_usuario = null);
        WISESelect selectlist_timezone();
        long salvar(ZoomEncontro model);
        EncontroDetalhe encotro_detalhe(long id_encontro);
        List<EncontroInvitarRespond> listar_aluno(long id_encontro);
    }
}
