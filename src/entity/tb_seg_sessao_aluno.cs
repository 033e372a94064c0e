/*
 * Holds one row for tb_seg_sessao_aluno, filled by entidade's name-matching mapper. UUID and DS_IP
 * are text, and all properties are nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao_aluno : entidade<tb_seg_sessao_aluno>
    {
        public string UUID { get; set; }
        public string DS_IP { get; set; }
        /// <summary>
        /// ID_SITUACAO is int? here, unlike the long? most other entities use, so a column value
        /// beyond Int32 range throws.
        /// </summary>
        public int? ID_SITUACAO { get; set; }
        public long? ID_DISPOSITIVO { get; set; }
        public long? ID_ALUNO { get; set; }
        public int? TP_ORIGEM { get; set; }
        public long? ID_ORIGEM { get; set; }
        public string DS_TEXTO { get; set; }
        public string DS_EDITADO { get; set; }
        public DateTime? DH_INCL { get; set; }
        public DateTime? DH_ULT_ACESSO { get; set; }
    }
}
