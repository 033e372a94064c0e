using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework : entidade<tb_homework>
    {
    }
}
