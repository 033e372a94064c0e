using System;

namespace fentera.models
{
    [Serializable]
    public class atualizarLastMsg : fentera.entity.entidade<atualizarLastMsg>
    {
    }
}
