using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class VideoAluno : entidade<VideoAluno>
    {
        // One VideoAluno per row of PCK_POR_MOBILE.VIDEO_RECORDINGS.
        public static List<VideoAluno> CreateAlunoVideos(DataTable dt)
        {
            return CreateList(dt);
        }
    }
}
