using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_turma : entidade<tb_turma>
    {
    }
}
