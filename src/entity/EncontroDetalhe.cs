using System;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroDetalhe : entidade<EncontroDetalhe>
    {
        // The meeting in the first row of PCK_POR_ENCONTRO.DETALHE, or null when it has no rows.
        public static EncontroDetalhe CreateEncontro(DataTable dt)
        {
            return Create(dt);
        }
    }
}
