using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_aluno : entidade<tb_homework_aluno>
    {
    }
}
