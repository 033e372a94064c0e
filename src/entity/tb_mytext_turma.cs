using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_turma : entidade<tb_mytext_turma>
    {
    }
}
