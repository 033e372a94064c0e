/*
 * Holds one ID_ALUNO and ID_MEMO_TEXTO pair per row, filled by entidade's mapper.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_aluno : entidade<tb_mytext_aluno>
    {
        public long? ID_ALUNO { get; set; }
        public long? ID_MEMO_TEXTO { get; set; }
    }
}
