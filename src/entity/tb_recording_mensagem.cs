/*
 * Holds one row keyed by ID_MSG and tied to ID_MEMO_RECORDING, filled by entidade's name-matching
 * mapper. It matches tb_homework_mensagem field for field, except that ID_MEMO_RECORDING replaces
 * ID_MEMO_HOMEWORK and there is no ID_PACOTE.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_mensagem : entidade<tb_recording_mensagem>
    {
        public long? ID_MSG { get; set; }
        public string DS_ANEXO { get; set; }
        public int? TP_ANEXO { get; set; }
        public int? TP_ORIGEM { get; set; }
        public bool? FL_DIR { get; set; }
        public long? ID_ALUNO { get; set; }
        public long? ID_SEQ { get; set; }
        public long? ID_MEMO_RECORDING { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public string DS_MSG { get; set; }
        /// <summary>
        /// DH_MSG maps from a datetime column directly, or from text parsed with invariant culture.
        /// </summary>
        public DateTime? DH_MSG { get; set; }
        public string NM_ALUNO { get; set; }
        public string NM_PROFESSOR { get; set; }
        public long? ID_SITUACAO { get; set; }
        public long? CODIGO_TURMA { get; set; }
    }
}
