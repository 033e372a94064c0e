/*
 * Holds one row for tb_homework, filled by entidade's name-matching mapper. All properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework : entidade<tb_homework>
    {
        public long? ID_MEMO_HOMEWORK { get; set; }
        public string DS_TITULO { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public bool? FL_LIBERADO { get; set; }
        public long? ID_TURMA { get; set; }
        public long? ID_PROFESSOR { get; set; }
        /// <summary>
        /// Unlike ID_NIVEL this is a string, so a numeric column mapped here arrives as its
        /// invariant text.
        /// </summary>
        public string NIVEL { get; set; }
        public long? ID_PACOTE { get; set; }
        public string DS_PACOTE { get; set; }
        public long? ID_ALUNO { get; set; }
    }
}
