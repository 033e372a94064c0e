/*
 * Holds one row linking ID_ALUNO to ID_NOTIFICACAO and ID_MENSAGEM, filled by entidade's mapper.
 * FL_USUARIO is an int?, not a bool.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_aluno : entidade<tb_notifica_aluno>
    {
        public long? ID_ALUNO { get; set; }
        public long? ID_NOTIFICACAO { get; set; }
        public long? ID_MENSAGEM { get; set; }
        public int? FL_USUARIO { get; set; }
    }
}
