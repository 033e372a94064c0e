using System;

namespace fentera.entity
{
    [Serializable]
    public class Video : entidade<Video>
    {
        public string titulo { get; set; }
        public string nivel { get; set; }
        public string turma { get; set; }
        public long id_professor { get; set; }
        public int TOTAL { get; set; }
    }
}
