/*
 * A serializable record; NR_PERCENTUAL is stored as given and is never computed here from
 * QTD_FEITO and QTD_TOTAL.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class MemoClassPercent : entidade<MemoClassPercent>
    {
        public int? QTD_FEITO { get; set; }
        public int? QTD_TOTAL { get; set; }
        public int? NR_PERCENTUAL { get; set; }
    }
}
