using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_turma : entidade<tb_homework_turma>
    {
    }
}
