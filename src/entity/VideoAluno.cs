/*
 * A serializable record of nullable fields, with one static factory that turns a whole DataTable
 * into a list of these records.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class VideoAluno : entidade<VideoAluno>
    {
        public long? id { get; set; }
        public string titulo { get; set; }
        public string descricao { get; set; }
        public string nivel { get; set; }
        public string media_name { get; set; }
        public int? qt_views { get; set; }

        // One VideoAluno per row of PCK_POR_MOBILE.VIDEO_RECORDINGS.
        public static List<VideoAluno> CreateAlunoVideos(DataTable dt)
        {
            // Delegates entirely to the inherited CreateList and adds no mapping of its own.
            return CreateList(dt);
        }
    }
}
