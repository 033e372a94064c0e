/*
 * Holds one row for tb_notifica_msg, filled by entidade's name-matching mapper, with DS_MENSAGEM
 * and DS_MENSAGEM_EN as paired text beside DS_TITULO_PT and DS_NOME. All properties are nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_notifica_msg : entidade<tb_notifica_msg>
    {
        public long? ID_MENSAGEM { get; set; }
        public string DS_MENSAGEM { get; set; }
        public string DS_MENSAGEM_EN { get; set; }
        public long? ID_NOTIFICACAO { get; set; }
        public string DS_TITULO_PT { get; set; }
        public long? ID_ALUNO { get; set; }
        public string DS_NOME { get; set; }
        public int? FL_USUARIO { get; set; }
        public long? ID_ACAO { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
    }
}
