using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_evento_aluno : entidade<tb_evento_aluno>
    {
    }
}
