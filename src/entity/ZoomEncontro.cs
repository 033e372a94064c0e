using System;

namespace fentera.entity
{
    [Serializable]
    public class ZoomEncontro : entidade<ZoomEncontro>
    {
    }
}
