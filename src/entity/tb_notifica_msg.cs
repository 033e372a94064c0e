using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_msg : entidade<tb_notifica_msg>
    {
    }
}
