/*
 * Holds one row for tb_dispositivo, filled by entidade's name-matching mapper. The DEV_ fields,
 * last-login values and DS_FCM_TOKEN are all nullable and stay null when a query omits their
 * columns.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_dispositivo : entidade<tb_dispositivo>
    {
        public long? ID_DISPOSITIVO { get; set; }
        public string DEV_UUID { get; set; }
        public string DEV_SERIAL { get; set; }
        public string DEV_MANUFACTURER { get; set; }
        public string DEV_MODEL { get; set; }
        public string DEV_VERSION { get; set; }
        public string DEV_PLATFORM { get; set; }
        public string DS_ULT_LOGIN { get; set; }
        public DateTime? DT_ULT_LOGIN { get; set; }
        public string CD_ULT_PASSPORT { get; set; }
        public string DS_FCM_TOKEN { get; set; }
        public long? ID_SITUACAO { get; set; }
        public string DS_SITUACAO { get; set; }
    }
}
