using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_menu : entidade<tb_seg_menu>
    {
    }
}
