using System;

namespace fentera.models
{
    [Serializable]
    public class chatChannelList : fentera.entity.entidade<chatChannelList>
    {
    }
}
