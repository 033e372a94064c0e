/*
 * Holds one row for tb_notificacao, filled by entidade's name-matching mapper. Most properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao : entidade<tb_notificacao>
    {
        public long? ID_NOTIFICACAO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public string DS_SITUACAO { get; set; }
        public string DS_TITULO_PT { get; set; }
        public string DS_TEXTO_PT { get; set; }
        public string DS_TITULO_EN { get; set; }
        public string DS_TEXTO_EN { get; set; }
        /// <summary>
        /// This property is not nullable, so a missing or DBNull column leaves it false rather than
        /// null, and absent cannot be told from false.
        /// </summary>
        public bool FL_BOASVINDAS { get; set; }
        public long? ID_ALUNO { get; set; }
        public string CD_NIVEL { get; set; }
        public bool? FL_LIDO { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
    }
}
