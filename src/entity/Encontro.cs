/*
 * A serializable record whose ids, dates and situacao are nullable, while id_professor, order_by
 * and TOTAL are plain numbers that read as 0 when unset.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class Encontro : entidade<Encontro>
    {
        public long? id_encontro { get; set; }
        public string ds_descr { get; set; }
        public long? id_nivel { get; set; }
        public DateTime? dt_iniciar { get; set; }
        public DateTime? dt_termino { get; set; }
        public string juntar_url { get; set; }
        public int? situacao { get; set; }
        public string ds_nome { get; set; }
        public string ds_titulo { get; set; }
        public string ds_nivel { get; set; }
        public long id_professor { get; set; }
        public int order_by { get; set; }
        public int TOTAL { get; set; }
    }
}
