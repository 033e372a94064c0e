/*
 * A serializable record that holds day, month and year as separate ints beside a full dt_iniciar;
 * only invitar_situacao is nullable, and an unset dt_iniciar reads as DateTime.MinValue.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class CalendarEncontroAluno : entidade<CalendarEncontroAluno>
    {
        public long id_encontro { get; set; }
        public int dia { get; set; }
        public int mes { get; set; }
        public int ano { get; set; }
        public string ds_descr { get; set; }
        public int event_tipo { get; set; }
        public string ds_titulo { get; set; }
        public string ds_juntar_url { get; set; }
        public string ds_professor_nome { get; set; }
        public int? invitar_situacao { get; set; }
        public DateTime dt_iniciar { get; set; }
    }
}
