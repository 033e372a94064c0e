/*
 * A serializable record whose fields are all non-nullable, so an unset number reads as 0, an unset
 * date as DateTime.MinValue and an unset string as null.
 */
using System;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class ZoomEncontro : entidade<ZoomEncontro>
    {
        public string ds_titulo { get; set; }
        public string ds_descr { get; set; }
        public int id_nivel { get; set; }
        public long id_zoom_encontro { get; set; }
        public string iniciar_url { get; set; }
        public string juntar_url { get; set; }
        public int tipo { get; set; }
        public long id_usuario { get; set; }
        public int situacao { get; set; }
        public long id_dominio { get; set; }
        public DateTime dt_iniciar { get; set; }
        public DateTime dt_termino { get; set; }
        public int recurrence_tipo { get; set; }
        /// <summary>
        /// duracao is stored apart from dt_iniciar and dt_termino and is not derived from them
        /// here.
        /// </summary>
        public int duracao { get; set; }
        // Text parameters of PCK_POR_ENCONTRO.ENCONTRO_SALVAR: "id;id;" lists (ut_turma the class codes).
        public string ut_encontro { get; set; }
        public string ut_turma { get; set; }
        public long id_encontro { get; set; }
        public long id_professor { get; set; }
        public long id_criar { get; set; }
        public string weekly_recurrence { get; set; }
        /// <summary>
        /// weekly_recurrence and timezone are plain text, passed on as given; nothing here parses
        /// them.
        /// </summary>
        public string timezone { get; set; }
    }
}
