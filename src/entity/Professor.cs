using System;

namespace fentera.entity
{
    [Serializable]
    public class Professor : entidade<Professor>
    {
    }
}
