using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_calendario : entidade<tb_calendario>
    {
    }
}
