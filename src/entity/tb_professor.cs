/*
 * Holds one row for tb_professor, filled by entidade's name-matching mapper. All properties are
 * nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_professor : entidade<tb_professor>
    {
        public long? ID_PROFESSOR { get; set; }
        public string DS_NOME { get; set; }
        public string CD_MATRICULA { get; set; }
        /// <summary>
        /// FL_ATIVO is int? while FL_COORDENADOR is bool?, so the text S fails in FL_ATIVO but
        /// reads as true in FL_COORDENADOR.
        /// </summary>
        public int? FL_ATIVO { get; set; }
        public long? CD_CPF { get; set; }
        public string DS_EMAIL { get; set; }
        public long? ID_USUARIO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DH_INCL { get; set; }
        public long? ID_USU_INCL { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
        public bool? FL_COORDENADOR { get; set; }
        public string DS_SITUACAO { get; set; }
    }
}
