using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_aluno : entidade<tb_notifica_aluno>
    {
    }
}
