/*
 * A serializable record with day, month and year held as separate ints; no field is nullable, so
 * an unset number reads as 0 and descr as null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class CalendarAluno : entidade<CalendarAluno>
    {
        public long id { get; set; }
        public int tipo { get; set; }
        public long id_aluno { get; set; }
        public int dia { get; set; }
        public int mes { get; set; }
        public int ano { get; set; }
        public string descr { get; set; }
        public int situacao { get; set; }
        public int event_tipo { get; set; }
    }
}
