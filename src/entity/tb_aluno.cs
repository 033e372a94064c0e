/*
 * Holds one row for tb_aluno, filled by entidade<tb_aluno>.Create from same-named columns. Every
 * property is nullable, so a column a query leaves out, or returns as DBNull, stays null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_aluno : entidade<tb_aluno>
    {
        public long? ID_ALUNO { get; set; }
        public string DS_NOME { get; set; }
        public string CD_MATRICULA { get; set; }
        public long? CD_CPF { get; set; }
        public string DS_EMAIL { get; set; }
        public long? ID_USUARIO { get; set; }
        /// <summary>
        /// Takes a bit column directly, or text that the shared converter reads as true only for 1,
        /// S or TRUE.
        /// </summary>
        public bool? FL_ATIVO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DH_INCL { get; set; }
        public long? ID_USU_INCL { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
        public string DS_SITUACAO { get; set; }
        public long? ACCESS_TURMA { get; set; }
        public bool? FL_ATIVO_TURMA { get; set; }
        public int? FL_TIPOMATRICULA { get; set; }
        public string DESCRICAO_TURMA { get; set; }
        public string PEC { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public long? NIVEL { get; set; }
        public long? IDIOMA { get; set; }
        public string DESCRICAO_IDIOMA { get; set; }
        public string DESCRICAO_NIVEL { get; set; }

        // Birthday range filter (day/month), used only as search criteria.
        public int? dia1 { get; set; }
        /// <summary>
        /// Like dia1, these are set by Create only when a result set carries a column of the same
        /// name; otherwise they stay null.
        /// </summary>
        public int? mes1 { get; set; }
        public int? dia2 { get; set; }
        public int? mes2 { get; set; }
    }
}
