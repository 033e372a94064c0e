using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording : entidade<tb_recording>
    {
    }
}
