using System;

namespace fentera.entity
{
    [Serializable]
    public class MemoClassPercent : entidade<MemoClassPercent>
    {
    }
}
