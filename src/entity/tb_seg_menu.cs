/*
 * Holds one row for tb_seg_menu, filled by entidade's mapper. ID_MENU_PAI and NR_ORDEM are
 * nullable, so DBNull leaves them null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_menu : entidade<tb_seg_menu>
    {
        public long? ID_MENU { get; set; }
        public long? ID_MENU_PAI { get; set; }
        public string DS_MENU { get; set; }
        public string DS_URL { get; set; }
        public int? NR_ORDEM { get; set; }
    }
}
