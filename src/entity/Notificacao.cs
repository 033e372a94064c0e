using System;

namespace fentera.entity
{
    [Serializable]
    public class Notificacao : entidade<Notificacao>
    {
    }
}
