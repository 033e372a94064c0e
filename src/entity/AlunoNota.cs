using System;

namespace fentera.entity
{
    [Serializable]
    public class AlunoNota : entidade<AlunoNota>
    {
    }
}
