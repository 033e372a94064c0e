using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_turma : entidade<tb_recording_turma>
    {
    }
}
