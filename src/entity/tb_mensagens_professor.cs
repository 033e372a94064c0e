using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mensagens_professor : entidade<tb_mensagens_professor>
    {
    }
}
