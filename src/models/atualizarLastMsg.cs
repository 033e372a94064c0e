/*
 * Serializable entity built on entidade<atualizarLastMsg> that holds a channel id, the channel's
 * name and one message text.
 */
using System;

namespace fentera.models
{
    [Serializable]
    public class atualizarLastMsg : fentera.entity.entidade<atualizarLastMsg>
    {
        public long ID_CHANNEL { get; set; }
        public string CHANNEL_NOME { get; set; }
        public string MESSAGE { get; set; }
    }
}
