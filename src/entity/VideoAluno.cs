using System;

namespace fentera.entity
{
    [Serializable]
    public class VideoAluno : entidade<VideoAluno>
    {
    }
}
