using ralvelin.plataforma.comum.models;

namespace fentera.models.rich_models
{
    /// <summary>
    /// The portal's procedures, on the connection FENTERA.
    /// </summary>
    public abstract class fentera_procedure : procedure_model
    {
        protected fentera_procedure() : base("FENTERA")
        {
        }
    }
}
