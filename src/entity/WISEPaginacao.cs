/*
 * A serializable set of five int counters; each defaults to 0, and none is computed here from the
 * others.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEPaginacao
    {
        public int primeiro { get; set; }
        public int ultimo { get; set; }
        public int quantidade { get; set; }
        public int total { get; set; }
        public int termino { get; set; }
    }
}
