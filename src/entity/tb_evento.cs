/*
 * Holds one row for tb_evento, filled by entidade's name-matching mapper. All properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_evento : entidade<tb_evento>
    {
        public long? ID_EVENTO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_EVENTO { get; set; }
        public long? FL_SITUACAO { get; set; }
        public int? NR_VAGAS { get; set; }
        /// <summary>
        /// NR_VAGAS and NR_INSCRITOS are independent values; nothing here keeps one at or below the
        /// other.
        /// </summary>
        public int? NR_INSCRITOS { get; set; }
        public DateTime? DT_EVENTO { get; set; }
        public string DT_EVENTO_TEXT { get; set; }
        public string HR_EVENTO { get; set; }
        public DateTime? DH_ATU { get; set; }
        public long? ID_USU_ATU { get; set; }
        public long? ID_NIVEL { get; set; }
    }
}
