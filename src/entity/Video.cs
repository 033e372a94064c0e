/*
 * A serializable record in which most fields are nullable, but id_professor and TOTAL are plain
 * numbers that read as 0 when unset.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class Video : entidade<Video>
    {
        public long? id { get; set; }
        public string descricao { get; set; }
        public long? id_nivel { get; set; }
        public string media_name { get; set; }
        public bool? fl_publicado { get; set; }
        public int? qt_views { get; set; }
        public string titulo { get; set; }
        public string nivel { get; set; }
        public string turma { get; set; }
        public long id_professor { get; set; }
        public int TOTAL { get; set; }
    }
}
