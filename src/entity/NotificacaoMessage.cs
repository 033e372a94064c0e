using System;

namespace fentera.entity
{
    [Serializable]
    public class NotificacaoMessage : entidade<NotificacaoMessage>
    {
    }
}
