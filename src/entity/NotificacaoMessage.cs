/*
 * A serializable record with a base text and an _EN text; FL_USUARIO is an int? rather than a
 * bool, so it can hold values other than 0 and 1.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class NotificacaoMessage : entidade<NotificacaoMessage>
    {
        public long? ID_MENSAGEM { get; set; }
        public long? ID_NOTIFICACAO { get; set; }
        public long? ID_ALUNO { get; set; }
        public string DS_MENSAGEM { get; set; }
        public string DS_MENSAGEM_EN { get; set; }
        public int? FL_USUARIO { get; set; }
        public long? ID_ACAO { get; set; }
        public DateTime? DH_ALT { get; set; }
    }
}
