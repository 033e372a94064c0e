using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroAluno : entidade<EncontroAluno>
    {
        // One EncontroAluno per row of PCK_POR_MOBILE.ENCONTROS.
        public static List<EncontroAluno> CreateAlunoEncontros(DataTable dt)
        {
            return CreateList(dt);
        }
    }
}
