/*
 * A generic serializable wrapper that carries a list of T together with a WISEPaginacao and a
 * WISESelect.
 */
using System;
using System.Collections.Generic;

namespace fentera.entity
{
    [Serializable]
    public class WISELista<T>
    {
        public List<T> list { get; set; }
        public WISEPaginacao paginacao { get; set; }
        public WISESelect listOrdenacao { get; set; }
    }
}
