using System;

namespace fentera.entity
{
    [Serializable]
    public class EncontroDetalhe : entidade<EncontroDetalhe>
    {
    }
}
