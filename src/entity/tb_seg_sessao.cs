/*
 * Holds one row for tb_seg_sessao, filled by entidade's mapper. ID_PASSAPORTE is text, while
 * FL_ADMINISTRATOR and FL_TROCARSENHA are plain bools that stay false when their column is missing
 * or DBNull.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao : entidade<tb_seg_sessao>
    {
        public string ID_PASSAPORTE { get; set; }
        public long? ID_DOMINIO { get; set; }
        public long? ID_USUARIO { get; set; }
        public string DS_NOME { get; set; }
        public string CD_LOGIN { get; set; }
        public bool FL_ADMINISTRATOR { get; set; }
        public bool FL_TROCARSENHA { get; set; }
    }
}
