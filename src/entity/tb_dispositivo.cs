using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_dispositivo : entidade<tb_dispositivo>
    {
    }
}
