using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_aluno : entidade<tb_mytext_aluno>
    {
    }
}
