using System;

namespace fentera.entity
{
    [Serializable]
    public class cdb_boletim : entidade<cdb_boletim>
    {
    }
}
