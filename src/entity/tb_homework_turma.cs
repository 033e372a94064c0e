/*
 * Holds one row for tb_homework_turma, filled by entidade's name-matching mapper. FL_LIBERADO is
 * nullable, so DBNull leaves it null rather than false.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_turma : entidade<tb_homework_turma>
    {
        public long? ID_MEMO_HOMEWORK { get; set; }
        public string DS_TITULO { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public bool? FL_LIBERADO { get; set; }
    }
}
