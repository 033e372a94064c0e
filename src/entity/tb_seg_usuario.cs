using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_usuario : entidade<tb_seg_usuario>
    {
    }
}
