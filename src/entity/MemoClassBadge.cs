/*
 * A serializable record of three nullable counts, each null until it is set.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class MemoClassBadge : entidade<MemoClassBadge>
    {
        public int? QTD_TEXTO { get; set; }
        public int? QTD_RECORDING { get; set; }
        public int? QTD_HOMEWORK { get; set; }
    }
}
