using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_blog : entidade<tb_blog>
    {
    }
}
