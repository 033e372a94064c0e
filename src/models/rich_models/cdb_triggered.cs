using ralvelin.plataforma.comum.models;

namespace fentera.models.rich_models
{
    /// <summary>
    /// The sync checkpoint: id is the last change-log entry of the site already processed.
    /// </summary>
    public class cdb_triggered : table_model<cdb_triggered>
    {
        public cdb_triggered() : base("FENTERA")
        {
        }

        public long id { get; set; }
    }
}
