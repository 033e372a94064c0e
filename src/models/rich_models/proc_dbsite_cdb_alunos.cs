/*
 * procedure_model.Execute calls the procedure named after this class with one parameter P_<name>
 * per property: P_ACTION, P_CGM and the rest. ACTION alone is a non-nullable long, and every other
 * property may stay null.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_alunos : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? CGM { get; set; }
        public long? UNIDADE { get; set; }
        public long? PERFIL { get; set; }
        public string NOME { get; set; }
        public string EMAIL { get; set; }
        public string SENHA_MD5 { get; set; }
        public long? SENHA_TEMP { get; set; }
        public string LOGIN { get; set; }
        public DateTime? DATA_CADASTRO { get; set; }
        public DateTime? DATANASCIMENTO { get; set; }
        public string TIPO { get; set; }
    }
}
