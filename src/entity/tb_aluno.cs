using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_aluno : entidade<tb_aluno>
    {
    }
}
