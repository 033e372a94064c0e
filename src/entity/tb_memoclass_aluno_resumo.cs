using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_memoclass_aluno_resumo : entidade<tb_memoclass_aluno_resumo>
    {
    }
}
