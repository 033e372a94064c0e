using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_mensagem : entidade<tb_recording_mensagem>
    {
    }
}
