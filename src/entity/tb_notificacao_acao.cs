using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao_acao : entidade<tb_notificacao_acao>
    {
    }
}
