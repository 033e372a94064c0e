/*
 * Holds one row linking ID_EVENTO to ID_ALUNO, filled by entidade's name-matching mapper, with
 * DS_NOME carried alongside.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_evento_aluno : entidade<tb_evento_aluno>
    {
        public long? ID_EVENTO { get; set; }
        public long? ID_ALUNO { get; set; }
        public long? FL_SITUACAO { get; set; }
        public DateTime? DH_ATU { get; set; }
        public long? ID_USU_ATU { get; set; }
        public string DS_NOME { get; set; }
    }
}
