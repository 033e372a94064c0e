using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEEndereco
    {
    }
}
