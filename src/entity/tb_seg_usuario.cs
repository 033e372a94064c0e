/*
 * Holds one row for tb_seg_usuario, filled by entidade's name-matching mapper, plus form values
 * that its columns do not supply.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_usuario : entidade<tb_seg_usuario>
    {
        public long? ID_USUARIO { get; set; }
        public long? ID_DOMINIO { get; set; }
        /// <summary>
        /// FL_ADMINISTRATOR and FL_COMERCIAL are plain bools, so a missing or DBNull column leaves
        /// false, while FL_EXCLUIDO and FL_ATIVO are bool? and stay null instead.
        /// </summary>
        public bool FL_ADMINISTRATOR { get; set; }
        public string DS_NOME { get; set; }
        public string CD_LOGIN { get; set; }
        public long? CD_CPF { get; set; }
        public long? ID_SITUACAO { get; set; }
        public string DS_EMAIL { get; set; }
        public string DS_TELEFONE { get; set; }
        public DateTime? DH_ULT_ACESSO { get; set; }
        public long? ID_USU_ATU { get; set; }
        public long? ID_PAR { get; set; }
        public long? ID_CLIENTE { get; set; }
        public long? ID_LOJA { get; set; }
        public bool FL_COMERCIAL { get; set; }
        public bool? FL_EXCLUIDO { get; set; }
        public bool? FL_ATIVO { get; set; }
        public string DS_SITUACAO { get; set; }

        // Form-only values: CPF as typed (parsed into CD_CPF on insert) and password data.
        public string CD_CPF_TEXT { get; set; }
        /// <summary>
        /// Create sets this only if a result set returns a column of this name; otherwise it keeps
        /// null, and FL_TROCARSENHA keeps false.
        /// </summary>
        public string DS_SENHA { get; set; }
        public bool FL_TROCARSENHA { get; set; }
    }
}
