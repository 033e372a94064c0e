/*
 * Holds one row for tb_video_recordings, filled by entidade's mapper. ACCESS_LEVEL is a plain int,
 * so a missing or DBNull column leaves 0, while the other numbers are nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_video_recordings : entidade<tb_video_recordings>
    {
        public long? ID { get; set; }
        public bool? FL_PUBLICADO { get; set; }
        public int? QT_VIEWS { get; set; }
        public int? QT_VIEWS_INTEIRO { get; set; }
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public int ACCESS_LEVEL { get; set; }
        public string MEDIA_NAME { get; set; }
    }
}
