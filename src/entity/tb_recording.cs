/*
 * Holds one row for tb_recording, filled by entidade's name-matching mapper. It carries DS_AUDIO
 * and DS_VIDEO alongside ID_ALUNO, DH_AUDIO_ALUNO and DS_AUDIO_ALUNO, and all properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording : entidade<tb_recording>
    {
        public long? ID_MEMO_RECORDING { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }
        public string DS_AUDIO { get; set; }
        public string DS_VIDEO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public int? FL_ATIVO { get; set; }
        public bool? FL_LIBERADO { get; set; }
        public long? ID_ALUNO { get; set; }
        public DateTime? DH_AUDIO_ALUNO { get; set; }
        public string DS_AUDIO_ALUNO { get; set; }
        /// <summary>
        /// QTD_MSG is int?, so a count beyond Int32 range makes Convert throw during Create.
        /// </summary>
        public int? QTD_MSG { get; set; }
    }
}
