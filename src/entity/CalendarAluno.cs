using System;

namespace fentera.entity
{
    [Serializable]
    public class CalendarAluno : entidade<CalendarAluno>
    {
    }
}
