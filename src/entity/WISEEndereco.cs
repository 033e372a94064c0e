/*
 * A serializable record of five string fields; CD_CEP is kept as text, so leading zeros and
 * separators are preserved.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEEndereco : entidade<WISEEndereco>
    {
        public string CD_CEP { get; set; }
        public string DS_LOGRADOURO { get; set; }
        public string DS_BAIRRO { get; set; }
        public string DS_CIDADE { get; set; }
        public string CD_UF { get; set; }
    }
}
