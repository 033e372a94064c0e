/*
 * Holds one row for tb_recording_turma, filled by entidade's name-matching mapper. It has the same
 * eight properties as tb_mytext_turma, keyed by ID_MEMO_RECORDING instead of ID_MEMO_TEXTO.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_turma : entidade<tb_recording_turma>
    {
        public long? ID_MEMO_RECORDING { get; set; }
        public string DS_TITULO { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public string DS_INTRO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public bool? FL_LIBERADO { get; set; }
    }
}
