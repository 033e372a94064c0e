/*
 * Holds one row per ID_USUARIO and ID_PERMISSAO, filled by entidade's name-matching mapper. Its
 * twelve flags come in six pairs, each FL_ name with a matching _ATIVO name.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class vw_seg_usuario_permissao : entidade<vw_seg_usuario_permissao>
    {
        public long? ID_USUARIO { get; set; }
        public long? ID_PERMISSAO { get; set; }
        public string DS_PERMISSAO { get; set; }
        /// <summary>
        /// All flags are plain bools, so a missing or DBNull column reads as false, and a text
        /// column is true only for 1, S or TRUE.
        /// </summary>
        public bool FL_CONSULTAR_ATIVO { get; set; }
        public bool FL_INCLUIR_ATIVO { get; set; }
        public bool FL_ALTERAR_ATIVO { get; set; }
        public bool FL_APROVAR_ATIVO { get; set; }
        public bool FL_ENCAMINHAR_ATIVO { get; set; }
        public bool FL_CHECAR_DOC_ATIVO { get; set; }
        public bool FL_CONSULTAR { get; set; }
        public bool FL_INCLUIR { get; set; }
        public bool FL_ALTERAR { get; set; }
        public bool FL_APROVAR { get; set; }
        public bool FL_ENCAMINHAR { get; set; }
        public bool FL_CHECAR_DOC { get; set; }
    }
}
