using System;

namespace fentera.entity
{
    [Serializable]
    public class RespondInvitar : entidade<RespondInvitar>
    {
    }
}
