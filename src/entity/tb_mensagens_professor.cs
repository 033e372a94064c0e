/*
 * Holds one row for tb_mensagens_professor, filled by entidade's name-matching mapper, with TURMA
 * and ALUNO as text beside their ids and a QTDE count.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mensagens_professor : entidade<tb_mensagens_professor>
    {
        public string TURMA { get; set; }
        public string ALUNO { get; set; }
        public long? ACCESS_TURMA { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public long? QTDE { get; set; }
        public long? ID_ALUNO { get; set; }
        public long? ID_TURMA { get; set; }
    }
}
