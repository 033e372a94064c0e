/*
 * Declares chatChannelList listings for an id_aluno or for a professorId with a dominio, channel
 * creation from criarChatChannel returning a string, and atualizar_last_message.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;
using fentera.models;

namespace fentera.interfaces
{
    public interface ichat
    {
        List<chatChannelList> listar_aluno_chatChannel(long id_aluno);
        List<chatChannelList> listar_professor_chatChannel(long professorId, long dominio);
        string criar_chat_channel(criarChatChannel model);
        void atualizar_last_message(atualizarLastMsg _model);
    }
}
