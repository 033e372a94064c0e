using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext : entidade<tb_mytext>
    {
    }
}
