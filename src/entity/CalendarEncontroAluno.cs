using System;

namespace fentera.entity
{
    [Serializable]
    public class CalendarEncontroAluno : entidade<CalendarEncontroAluno>
    {
    }
}
