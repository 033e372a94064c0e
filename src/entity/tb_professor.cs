using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_professor : entidade<tb_professor>
    {
    }
}
