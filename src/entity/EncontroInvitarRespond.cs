/*
 * A serializable record of nullable fields whose Create returns every row of a table as a list
 * rather than a single object.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroInvitarRespond : entidade<EncontroInvitarRespond>
    {
        public long? ID_ALUNO { get; set; }
        public string DS_NOME { get; set; }
        public int? SITUACAO { get; set; }
        public DateTime? DH_RESPOSTA { get; set; }

        // One reply per row of PCK_POR_ENCONTRO.ALUNO_RESPOND; hides the base's single-row Create.
        public static new List<EncontroInvitarRespond> Create(DataTable dt)
        {
            // Calling entidade<EncontroInvitarRespond>.Create still reaches the base's single-row
            // version.
            return CreateList(dt);
        }
    }
}
