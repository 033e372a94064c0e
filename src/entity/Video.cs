using System;

namespace fentera.entity
{
    [Serializable]
    public class Video : entidade<Video>
    {
    }
}
