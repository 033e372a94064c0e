using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_relatorio : entidade<tb_notifica_relatorio>
    {
    }
}
