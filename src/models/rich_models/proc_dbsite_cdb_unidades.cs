/*
 * Parameters of proc_dbsite_cdb_unidades. UNIDADE is a string here but a nullable long in the
 * other procedure classes that have it.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_unidades : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? ID { get; set; }
        public string UNIDADE { get; set; }
        public long? CODIGO { get; set; }
    }
}
