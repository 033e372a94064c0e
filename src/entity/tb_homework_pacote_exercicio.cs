/*
 * Holds one ID_PACOTE and ID_EXERCICIO pair per row, filled by entidade's name-matching mapper.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_pacote_exercicio : entidade<tb_homework_pacote_exercicio>
    {
        public long? ID_PACOTE { get; set; }
        public long? ID_EXERCICIO { get; set; }
    }
}
