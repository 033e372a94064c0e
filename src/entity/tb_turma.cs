/*
 * Holds one row for tb_turma, filled by entidade's name-matching mapper. NIVEL_ and IDIOMA_ each
 * come as a CODIGO and DESCRICAO pair, and STATUS and PEC are text.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_turma : entidade<tb_turma>
    {
        public long? CODIGO { get; set; }
        public string DESCRICAO { get; set; }
        public long? NIVEL_CODIGO { get; set; }
        public string NIVEL_DESCRICAO { get; set; }
        public long? IDIOMA_CODIGO { get; set; }
        public string IDIOMA_DESCRICAO { get; set; }
        public string STATUS { get; set; }
        public string PEC { get; set; }
        public int? QT_ALUNOS { get; set; }
        public long? ID_PROFESSOR { get; set; }
    }
}
