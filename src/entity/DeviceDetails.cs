/*
 * A serializable record of string fields plus a nullable id_aluno; because each field is a
 * reference or nullable type, an unset field reads as null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class DeviceDetails : entidade<DeviceDetails>
    {
        public string uuid { get; set; }
        public string serial { get; set; }
        public string manufacturer { get; set; }
        public string devmodel { get; set; }
        public string version { get; set; }
        public string platform { get; set; }
        public string fcm_token { get; set; }
        public long? id_aluno { get; set; }
    }
}
