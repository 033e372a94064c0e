/*
 * A serializable record of nullable fields, with one static factory that turns a whole DataTable
 * into a list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroAluno : entidade<EncontroAluno>
    {
        public long? ID_ENCONTRO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_DESCR { get; set; }
        public string DS_NIVEL { get; set; }
        public DateTime? DT_INICIAR { get; set; }
        public DateTime? DT_TERMINO { get; set; }
        public string JUNTAR_URL { get; set; }
        public string DS_NOME { get; set; }
        public int? SITUACAO { get; set; }

        // One EncontroAluno per row of PCK_POR_MOBILE.ENCONTROS.
        public static List<EncontroAluno> CreateAlunoEncontros(DataTable dt)
        {
            // Delegates entirely to the inherited CreateList and adds no mapping of its own.
            return CreateList(dt);
        }
    }
}
