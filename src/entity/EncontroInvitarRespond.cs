using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroInvitarRespond : entidade<EncontroInvitarRespond>
    {
        // One reply per row of PCK_POR_ENCONTRO.ALUNO_RESPOND; hides the base's single-row Create.
        public static new List<EncontroInvitarRespond> Create(DataTable dt)
        {
            return CreateList(dt);
        }
    }
}
