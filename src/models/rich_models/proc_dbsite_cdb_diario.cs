/*
 * Parameters of proc_dbsite_cdb_diario, each sent as P_<name>: a non-nullable ACTION, a nullable
 * CGM, two nullable dates, SITUACAO and DESCRICAO.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_diario : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? CGM { get; set; }
        public DateTime? DATA { get; set; }
        public string SITUACAO { get; set; }
        public DateTime? DATAATUALIZACAO { get; set; }
        public string DESCRICAO { get; set; }
    }
}
