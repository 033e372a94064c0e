/*
 * Holds one row keyed by ID_ALUNO and ID_MEMO_HOMEWORK, with ID_TURMA, ID_PROFESSOR and ID_PACOTE,
 * filled by entidade's name-matching mapper. All properties are nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_aluno : entidade<tb_homework_aluno>
    {
        public long? ID_ALUNO { get; set; }
        public long? ID_MEMO_HOMEWORK { get; set; }
        public long? ID_TURMA { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public string DS_NIVEL { get; set; }
        public string NIVEL { get; set; }
        public long? ID_PACOTE { get; set; }
        public string DS_PACOTE { get; set; }
    }
}
