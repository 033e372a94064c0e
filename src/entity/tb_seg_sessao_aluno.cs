using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao_aluno : entidade<tb_seg_sessao_aluno>
    {
    }
}
