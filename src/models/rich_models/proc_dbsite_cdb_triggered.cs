/*
 * Procedure call with a single non-nullable P_ID and, unlike the other procedure classes here, no
 * ACTION.
 */
using System;

namespace fentera.models.rich_models
{
    public class proc_dbsite_cdb_triggered : fentera_procedure
    {
        public long ID { get; set; }
    }
}
