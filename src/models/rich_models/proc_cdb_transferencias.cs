/*
 * Parameters of the procedure proc_cdb_transferencias. All four are non-nullable longs, so each is
 * always sent, as 0 when unset.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_cdb_transferencias : fentera_procedure
    {
        public long ACTION { get; set; }
        public long CGM { get; set; }
        public long TURMA_ANTERIOR { get; set; }
        public long TURMA_ATUAL { get; set; }
    }
}
