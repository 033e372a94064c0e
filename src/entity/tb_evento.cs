using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_evento : entidade<tb_evento>
    {
    }
}
