/*
 * A serializable record with every field nullable, built from a DataTable by CreateEncontro
 * through the inherited single-row Create.
 */
using System;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class EncontroDetalhe : entidade<EncontroDetalhe>
    {
        public long? ID_ENCONTRO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_DESCR { get; set; }
        public long? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public long? ID_ZOOM_ENCONTRO { get; set; }
        public string INICIAR_URL { get; set; }
        public string JUNTAR_URL { get; set; }
        public int? TIPO { get; set; }
        public int? SITUACAO { get; set; }
        public DateTime? DT_INICIAR { get; set; }
        public DateTime? DT_TERMINO { get; set; }
        public int? RECURRENCE_TIPO { get; set; }
        public int? DURACAO { get; set; }
        public long? ID_PROFESSOR { get; set; }
        public string DS_NOME { get; set; }
        /// <summary>
        /// The time zone is kept as text, apart from DT_INICIAR and DT_TERMINO, which are DateTime
        /// values that carry no zone of their own.
        /// </summary>
        public string TIMEZONE { get; set; }

        // The meeting in the first row of PCK_POR_ENCONTRO.DETALHE, or null when it has no rows.
        public static EncontroDetalhe CreateEncontro(DataTable dt)
        {
            // Gives the same result as calling the base Create directly.
            return Create(dt);
        }
    }
}
