/*
 * A serializable pair of two non-nullable numbers, each 0 until set.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class RespondInvitar : entidade<RespondInvitar>
    {
        public long id_aluno { get; set; }
        public int situacao { get; set; }
    }
}
