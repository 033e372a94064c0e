/*
 * Parameters of proc_dbsite_cdb_niveis, sent as P_<name>. IDIOMA here is a nullable long, whereas
 * in proc_dbsite_cdb_idiomas it is a string.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_niveis : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? ID { get; set; }
        public string NIVEL { get; set; }
        public long? IDIOMA { get; set; }
        public long? CODIGO { get; set; }
        public long? UNIDADE { get; set; }
    }
}
