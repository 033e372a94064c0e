using System;

namespace fentera.entity
{
    [Serializable]
    public class Texto : entidade<Texto>
    {
    }
}
