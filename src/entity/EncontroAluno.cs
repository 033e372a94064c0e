using System;

namespace fentera.entity
{
    [Serializable]
    public class EncontroAluno : entidade<EncontroAluno>
    {
    }
}
