using System;

namespace fentera.entity
{
    [Serializable]
    public class Encontro : entidade<Encontro>
    {
    }
}
