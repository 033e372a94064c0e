using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_mensagem : entidade<tb_homework_mensagem>
    {
    }
}
