using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_video_recordings : entidade<tb_video_recordings>
    {
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public int ACCESS_LEVEL { get; set; }
        public string MEDIA_NAME { get; set; }
    }
}
