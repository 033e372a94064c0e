/*
 * Holds one row keyed by ID_MSG and tied to ID_MEMO_TEXTO, filled by entidade's name-matching
 * mapper. It has the same DS_ANEXO, TP_ORIGEM, FL_DIR and NM_ fields as tb_homework_mensagem and
 * tb_recording_mensagem, plus DS_TITULO and five NT_ values.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_mensagem : entidade<tb_mytext_mensagem>
    {
        public long? ID_MSG { get; set; }
        public string DS_ANEXO { get; set; }
        public int? TP_ANEXO { get; set; }
        public int? TP_ORIGEM { get; set; }
        public bool? FL_DIR { get; set; }
        public long? ID_ALUNO { get; set; }
        public long? ID_SEQ { get; set; }
        public long? ID_MEMO_TEXTO { get; set; }
        public string DS_TITULO { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public string DS_MSG { get; set; }
        public DateTime? DH_MSG { get; set; }
        public string NM_ALUNO { get; set; }
        public string NM_PROFESSOR { get; set; }
        public long? ID_SITUACAO { get; set; }
        public long? CODIGO_TURMA { get; set; }
        /// <summary>
        /// The NT_ values are double?, so a decimal column converts directly, while text is parsed
        /// with invariant culture and takes a dot as the decimal separator.
        /// </summary>
        public double? NT_S { get; set; }
        public double? NT_CC { get; set; }
        public double? NT_V { get; set; }
        public double? NT_TC { get; set; }
        public double? NT_TT { get; set; }
    }
}
