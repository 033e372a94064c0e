/*
 * Holds one row for tb_notificacao_acao, filled by entidade's name-matching mapper. Each row ties
 * ID_ACAO to ID_NOTIFICACAO and carries CD_NIVEL and CD_PRX_NIVEL as text.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao_acao : entidade<tb_notificacao_acao>
    {
        public long? ID_ACAO { get; set; }
        public long? ID_NOTIFICACAO { get; set; }
        public string CD_NIVEL { get; set; }
        public string CD_PRX_NIVEL { get; set; }
        public string DS_TEXTO_PT { get; set; }
        public string DS_TEXTO_EN { get; set; }
        public long? ID_TIPO { get; set; }
        public string DS_ICON { get; set; }
        /// <summary>
        /// ID_POSICAO is only carried as a value; nothing here orders rows by it.
        /// </summary>
        public long? ID_POSICAO { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
    }
}
