using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao : entidade<tb_seg_sessao>
    {
    }
}
