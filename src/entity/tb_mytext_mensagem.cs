using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_mensagem : entidade<tb_mytext_mensagem>
    {
    }
}
