/*
 * A serializable record that holds the title and the text twice, in PT and EN fields, beside
 * nullable flags and a change time; nothing here chooses a language.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class Notificacao : entidade<Notificacao>
    {
        public long? ID_NOTIFICACAO { get; set; }
        public string DS_TITULO_PT { get; set; }
        public string DS_TEXTO_PT { get; set; }
        public string DS_TITULO_EN { get; set; }
        public string DS_TEXTO_EN { get; set; }
        public bool? FL_BOASVINDAS { get; set; }
        public bool? FL_LIDO { get; set; }
        public DateTime? DH_ALT { get; set; }
    }
}
