using System;

namespace fentera.entity
{
    [Serializable]
    public class Encontro : entidade<Encontro>
    {
        public string ds_titulo { get; set; }
        public string ds_nivel { get; set; }
        public long id_professor { get; set; }
        public int order_by { get; set; }
        public int TOTAL { get; set; }
    }
}
