using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_aluno : entidade<tb_recording_aluno>
    {
    }
}
