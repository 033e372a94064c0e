/*
 * Holds one row for tb_notifica_relatorio, filled by entidade's mapper. FL_ENVIADO and FL_LIDO are
 * bool?, so text columns map to true only for 1, S or TRUE.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_relatorio : entidade<tb_notifica_relatorio>
    {
        public long? ID_NOTIFICACAO { get; set; }
        public string DS_TITULO_PT { get; set; }
        public long? ID_ALUNO { get; set; }
        public bool? FL_ENVIADO { get; set; }
        public bool? FL_LIDO { get; set; }
        public string DS_NOME { get; set; }
        public DateTime? DH_ALT { get; set; }
    }
}
