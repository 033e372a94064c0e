using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_video_recordings : entidade<tb_video_recordings>
    {
    }
}
