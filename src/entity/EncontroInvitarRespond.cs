using System;

namespace fentera.entity
{
    [Serializable]
    public class EncontroInvitarRespond : entidade<EncontroInvitarRespond>
    {
    }
}
