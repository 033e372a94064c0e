/*
 * Holds one row for tb_blog, filled by entidade's name-matching mapper, with paired fields, one
 * plain and one with an _EN suffix. All properties are nullable.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_blog : entidade<tb_blog>
    {
        public long? ID_BLOG { get; set; }
        public bool? FL_ATIVO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_TITULO_EN { get; set; }
        public string DS_DESCR { get; set; }
        public string DS_DESCR_EN { get; set; }
        public string DS_CONTENT { get; set; }
        public string DS_CONTENT_EN { get; set; }
        /// <summary>
        /// These counters are int-typed, so a column value beyond Int32 range makes Convert throw
        /// and fails Create for the row.
        /// </summary>
        public int? QT_COMMENTS { get; set; }
        public int? QT_LIKES { get; set; }
        public string DS_THUMBNAIL { get; set; }
        public string DS_FULLIMAGE { get; set; }
        public DateTime? DH_ALT { get; set; }
        public long? ID_USU_ALT { get; set; }
    }
}
