/*
 * A serializable record whose fields are all nullable, so a missing value stays null; entidade of
 * its own type supplies its helpers for reading rows.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class AlunoNota : entidade<AlunoNota>
    {
        public long? ACCESS_TURMA { get; set; }
        public string DS_TURMA { get; set; }
        public long? BIMESTRE { get; set; }
        public double? MEDIAESCRITAF { get; set; }
        public double? TESTEORALF { get; set; }
        public double? TESTEESCRITOF { get; set; }
        public double? MEDIAFINALF { get; set; }
        public double? FALTASF { get; set; }
        public DateTime? DATA { get; set; }
    }
}
