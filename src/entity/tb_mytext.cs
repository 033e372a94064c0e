/*
 * Holds one row for tb_mytext, filled by entidade's name-matching mapper. All properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext : entidade<tb_mytext>
    {
        public long? ID_MEMO_TEXTO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        /// <summary>
        /// FL_ATIVO is int? while FL_LIBERADO is bool?, so text such as S converts into FL_LIBERADO
        /// but makes Convert throw for FL_ATIVO.
        /// </summary>
        public int? FL_ATIVO { get; set; }
        public bool? FL_LIBERADO { get; set; }
        public int? NR_MSG_ABERTAS { get; set; }
        public int? NR_MSG { get; set; }
    }
}
