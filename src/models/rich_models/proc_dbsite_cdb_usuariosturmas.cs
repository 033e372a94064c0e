/*
 * Parameters of proc_dbsite_cdb_usuariosturmas, sent as P_<name>: a non-nullable ACTION, nullable
 * ID, CGM, UNIDADE, PERFIL and TURMA, and five strings from TIPO to TIPOMATRICULA.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_usuariosturmas : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? ID { get; set; }
        public long? CGM { get; set; }
        public long? UNIDADE { get; set; }
        public long? PERFIL { get; set; }
        public long? TURMA { get; set; }
        public string TIPO { get; set; }
        public string LOGIN { get; set; }
        public string LOGIN_TURMAS { get; set; }
        public string LOGIN_CURSO { get; set; }
        public string TIPOMATRICULA { get; set; }
    }
}
