/*
 * Parameters of proc_dbsite_cdb_turmas, each passed as P_<name>, and ACTION is the only
 * non-nullable one. DATA_CRIACAO and DATA_TERMINO are nullable dates, while STATUS and PEC are
 * strings.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_turmas : fentera_procedure
    {
        public long ACTION { get; set; }
        public long? ID { get; set; }
        public string DESCRICAO { get; set; }
        public long? NIVEL { get; set; }
        public DateTime? DATA_CRIACAO { get; set; }
        public DateTime? DATA_TERMINO { get; set; }
        public long? UNIDADE { get; set; }
        public long? CODIGO { get; set; }
        public string STATUS { get; set; }
        public string PEC { get; set; }
    }
}
