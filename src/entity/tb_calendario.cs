/*
 * Holds one row for tb_calendario, filled by entidade's name-matching mapper. Every property is
 * nullable, so missing or DBNull columns leave null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_calendario : entidade<tb_calendario>
    {
        public long? ID_CALENDARIO { get; set; }
        public DateTime? DT_EVENTO { get; set; }
        /// <summary>
        /// This is a string, so a date column mapped here is turned into text by Convert with
        /// invariant culture.
        /// </summary>
        public string DT_EVENTO_TEXT { get; set; }
        public long? NR_DIA { get; set; }
        public long? NR_MES { get; set; }
        public long? NR_ANO { get; set; }
        public string DS_EVENTO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public int? CD_TIPO { get; set; }
        public long? ID_ALUNO { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
    }
}
