/*
 * A serializable holder whose date bounds are kept as strings and are not parsed here.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEFiltro
    {
        public string ordenacao { get; set; }
        public string dt_ini { get; set; }
        public string dt_fim { get; set; }
    }
}
