/*
 * A serializable record of nullable fields; NR_MSG and NR_MSG_ABERTAS are separate counts stored
 * as given and are not derived from each other here.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class Texto : entidade<Texto>
    {
        public long? ID_MEMO_TEXTO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }
        public long? ID_SITUACAO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public int? NR_MSG { get; set; }
        public int? NR_MSG_ABERTAS { get; set; }
    }
}
