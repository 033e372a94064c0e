using System;

namespace fentera.entity
{
    [Serializable]
    public class DeviceDetails : entidade<DeviceDetails>
    {
    }
}
