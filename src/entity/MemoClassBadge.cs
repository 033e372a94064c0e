using System;

namespace fentera.entity
{
    [Serializable]
    public class MemoClassBadge : entidade<MemoClassBadge>
    {
    }
}
