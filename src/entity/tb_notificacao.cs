using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao : entidade<tb_notificacao>
    {
    }
}
