/*
 * Holds one row of int? counters per ID_ALUNO and ID_TURMA, filled by entidade's name-matching
 * mapper. Each FEITO or OK value sits beside a TOTAL or TOT value.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_memoclass_aluno_resumo : entidade<tb_memoclass_aluno_resumo>
    {
        public long? ID_ALUNO { get; set; }
        public long? ID_TURMA { get; set; }
        /// <summary>
        /// No ratio is computed here; a caller dividing FEITO by TOTAL must handle a null or zero
        /// total itself.
        /// </summary>
        public int? QTD_TEXTO_FEITO { get; set; }
        public int? QTD_TEXTO_TOTAL { get; set; }
        public int? QTD_EXERCICIO_FEITO { get; set; }
        public int? QTD_EXERCICIO_TOTAL { get; set; }
        public int? QTD_EXERCICIO_GOALS_OK { get; set; }
        public int? QTD_EXERCICIO_GOALS_TOT { get; set; }
        public int? QTD_CHECKPOINT_FEITO { get; set; }
        public int? QTD_CHECKPOINT_TOTAL { get; set; }
        public int? QTD_CHECKPOINT_GOALS_OK { get; set; }
        public int? QTD_CHECKPOINT_GOALS_TOT { get; set; }
        public int? QTD_RECORD_FEITO { get; set; }
        public int? QTD_RECORD_TOTAL { get; set; }
    }
}
