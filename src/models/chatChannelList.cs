/*
 * Serializable entity for one chat channel, with ids and names for professor, aluno and turma,
 * IS_GROUP, and the last message and its time. The static factory turns a whole DataTable into a
 * list through CreateList of the base entidade<chatChannelList>.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.models
{
    [Serializable]
    public class chatChannelList : fentera.entity.entidade<chatChannelList>
    {
        /// <summary>
        /// Unlike criarChatChannel, every value property here is nullable, so a row with an empty
        /// column still fits.
        /// </summary>
        public long? ID_CHANNEL { get; set; }
        public string CHANNEL_NOME { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public string DS_PROFESSOR { get; set; }
        public long? ID_ALUNO { get; set; }
        public string DS_ALUNO { get; set; }
        public long? ID_TURMA { get; set; }
        public string DS_TURMA { get; set; }
        public bool? IS_GROUP { get; set; }
        public string LAST_MESSAGE { get; set; }
        public DateTime? DH_LAST_MESSAGE { get; set; }

        // One channel per row of PCK_POR_CHAT.ALUNO_CHATCHANNEL or PCK_POR_CHAT.PROFESSOR_CHATCHANNEL.
        public static List<chatChannelList> CreateAlunoChatChannelList(DataTable dt)
        {
            return CreateList(dt);
        }
    }
}
