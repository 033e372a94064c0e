/*
 * A serializable record with one property per value, most of them nullable, so a missing value
 * stays null instead of becoming 0. Several scores come in numbered pairs with an F variant beside
 * them (MEDIAESCRITA1, 2 and F, and likewise for TESTEORAL, TESTEESCRITO, MEDIAFINAL and FALTAS).
 * The record stores all three values as given and computes none of them from the others.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class cdb_boletim : entidade<cdb_boletim>
    {
        /// <summary>
        /// Whole-number values from CGM through FLAG2 are held as long?, so each can be null.
        /// </summary>
        public long? CGM { get; set; }
        public long? UNIDADE { get; set; }
        public long? PERFIL { get; set; }
        public long? BIMESTRE { get; set; }
        public long? NIVEL { get; set; }
        public long? TURMA { get; set; }
        public long? FLAG2 { get; set; }
        public string OBSERVACAO { get; set; }
        /// <summary>
        /// Numeric results use double?, so fractional values are kept rather than rounded.
        /// </summary>
        public double? MEDIAESCRITA1 { get; set; }
        public double? MEDIAESCRITA2 { get; set; }
        public double? MEDIAESCRITAF { get; set; }
        public double? TESTEORAL1 { get; set; }
        public double? TESTEORAL2 { get; set; }
        public double? TESTEORALF { get; set; }
        public double? TESTEESCRITO1 { get; set; }
        public double? TESTEESCRITO2 { get; set; }
        public double? TESTEESCRITOF { get; set; }
        public double? MEDIAFINAL1 { get; set; }
        public double? MEDIAFINAL2 { get; set; }
        public double? MEDIAFINALF { get; set; }
        public double? FALTAS1 { get; set; }
        public double? FALTAS2 { get; set; }
        public double? FALTASF { get; set; }
        public string PROFESSOR { get; set; }
        public string TITULO { get; set; }
        public string DESCRICAO { get; set; }
        public string OBJETIVO { get; set; }
        public string DESCPROJETO { get; set; }
        /// <summary>
        /// The ORAL fields are strings rather than numbers, so whatever they hold is stored as
        /// text.
        /// </summary>
        public string ORALVOCABULARY1 { get; set; }
        public string ORALVOCABULARY2 { get; set; }
        public string ORALGRAMMAR1 { get; set; }
        public string ORALGRAMMAR2 { get; set; }
        public string ORALPRON1 { get; set; }
        public string ORALPRON2 { get; set; }
        public string ORALFLUENCY1 { get; set; }
        public string ORALFLUENCY2 { get; set; }
        public string ORALPART1 { get; set; }
        public string ORALPART2 { get; set; }
        public double? NOTASPEAK { get; set; }
        public string ORALOBS1 { get; set; }
        public string ORALOBS2 { get; set; }
        public string FLAGORAL1 { get; set; }
        public string FLAGORAL2 { get; set; }
        public string DESCRICAOSPEECH { get; set; }
        public double? NOTASPEECH { get; set; }
        public double? FREQONLINE { get; set; }
        /// <summary>
        /// DATA is a DateTime?, while data_criacao and data_termino further down are strings that
        /// are not parsed here.
        /// </summary>
        public DateTime? DATA { get; set; }
        public string PAPER { get; set; }
        public double? RESULTPAPER { get; set; }
        public string YLE { get; set; }

        // Extra columns of nota_aluno's report-card query.
        public long? ACCESS_TURMA { get; set; }
        public string TIPO { get; set; }
        public string CURSO { get; set; }
        public string DS_TURMA { get; set; }
        public string data_criacao { get; set; }
        public string data_termino { get; set; }
        /// <summary>
        /// ANO and MES are int? values held apart from DATA, and nothing here derives them from it.
        /// </summary>
        public int? ANO { get; set; }
        public int? MES { get; set; }
    }
}
