using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.models
{
    [Serializable]
    public class chatChannelList : fentera.entity.entidade<chatChannelList>
    {
        // One channel per row of PCK_POR_CHAT.ALUNO_CHATCHANNEL or PCK_POR_CHAT.PROFESSOR_CHATCHANNEL.
        public static List<chatChannelList> CreateAlunoChatChannelList(DataTable dt)
        {
            return CreateList(dt);
        }
    }
}
