/*
 * Builds a report of class task progress as a PDF held in memory, using iTextSharp. The
 * constructor opens an A4 document over a MemoryStream and registers a page event that draws a
 * header with the professor name, print date, print time and page number on every page. GerarTurma
 * can then be called once per class to append a title, a column header and, for each student, a
 * summary row followed by one small table per task. getPDF closes the document and returns the
 * finished bytes, so it has to be the last call on an instance.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.IO;

namespace fentera.negocio
{
    public class ReportTurmas
    {
        /// <summary>
        /// Receives every byte PdfWriter produces; getPDF copies it out after the document is
        /// closed.
        /// </summary>
        private MemoryStream ms;
        private Document document;
        private PdfWriter w;
        /// <summary>
        /// These four fonts are created once in the constructor and reused by every GerarTurma
        /// call.
        /// </summary>
        private Font baseFontSmall;
        private Font baseFontNormal;
        private Font baseFontNormalBold;
        private Font baseFontBold;

        /// <summary>
        /// Initialize PDF document
        /// </summary>
        public ReportTurmas(string nomeProfessor)
        {
            baseFontNormal = new Font(Font.HELVETICA, 7.5f, Font.NORMAL);
            baseFontNormalBold = new Font(Font.HELVETICA, 7.5f, Font.BOLD);
            baseFontBold = new Font(Font.HELVETICA, 8.5f, Font.BOLD);
            baseFontSmall = new Font(Font.COURIER, 6.5f, Font.NORMAL);


            ms = new MemoryStream();
            // Margins are left 10, right 5, top 70 and bottom 20 points; the 70-point top margin
            // leaves room for the header that OnEndPage writes from 5 points below the top edge.
            document = new Document(PageSize.A4, 10, 5, 70, 20);
            w = PdfWriter.GetInstance(document, ms);
            // Stops PdfWriter from closing ms when the document is closed, so the stream's
            // lifetime is left to getPDF.
            w.CloseStream = false;
            PdfHeaderEvent_Extrato PDFHeader = new PdfHeaderEvent_Extrato();
            PDFHeader.NmProfessor = nomeProfessor;
            // The event must be attached before document.Open, because OnOpenDocument runs on open
            // and fills in the date, time and page counter that every header uses.
            w.PageEvent = PDFHeader;
            document.Open();
        }

        /// <summary>
        /// Gerar dados da turma
        /// </summary>
        public void GerarTurma(DataRow drTurma,DataTable dtAlunos)
        {
            PdfPTable table;

            
            // Single-column table holding a 40-point spacer and then the class description; Border
            // 1 is iText's top edge, which draws a rule above the title.
            table = new PdfPTable(new float[] { 10f });
            table.TotalWidth = document.PageSize.Width - 10;
            table.WidthPercentage = 80;
            table.DefaultCell.Padding = 2;
            table.DefaultCell.Border = 0;

            table.AddCell(new PdfPCell(new Phrase(" ", baseFontBold)) { Border = 0, MinimumHeight = 40 });
            table.AddCell(new PdfPCell(new Phrase(drTurma["DESCRICAO"].ToString(), baseFontBold)) { Border = 1, MinimumHeight = 20 });
            
            document.Add(table);

            //Cabeçalho dos Alunos
            table = new PdfPTable(new float[] { 5f, 25f, 12f, 12f, 12f, 12f });
            table.TotalWidth = document.PageSize.Width - 10;
            table.WidthPercentage = 75;
            table.DefaultCell.Padding = 2;
            table.DefaultCell.Border = 0;
            table.AddCell(new PdfPCell(new Phrase("CGM", baseFontNormalBold)) { Border = 0 });
            table.AddCell(new PdfPCell(new Phrase("Nome", baseFontNormalBold)) { Border = 0 });
            table.AddCell(new PdfPCell(new Phrase("Texts", baseFontNormalBold)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
            table.AddCell(new PdfPCell(new Phrase("Exercises", baseFontNormalBold)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
            table.AddCell(new PdfPCell(new Phrase("CheckPoint", baseFontNormalBold)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
            table.AddCell(new PdfPCell(new Phrase("Recording", baseFontNormalBold)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });

            document.Add(table);
            
            table = new PdfPTable(new float[] { 5f, 25f, 12f, 12f, 12f, 12f });
            table.TotalWidth = document.PageSize.Width - 10;
            table.WidthPercentage = 75;
            table.DefaultCell.Padding = 2;
            table.DefaultCell.Border = 0;

            // Detects when ID_ALUNO changes between rows, so each student's rows must be
            // consecutive in dtAlunos or the summary row is printed again.
            string ultimoCGM = "";
            // Becomes true once a task row has been written for the current student, and tells the
            // next student change to insert a blank spacer row first.
            bool mudouAluno = false;
            foreach(DataRow dr in dtAlunos.Rows)
            {
                string cgm = dr["ID_ALUNO"].ToString();
                string nomeAluno = dr["DS_NOME"].ToString();
                // Each counter is shown as done over total, for example "4 / 10".
                string grp = dr["QTD_TEXTO_FEITO"].ToString() + " / " + dr["QTD_TEXTO_TOTAL"].ToString();
                string ex = dr["QTD_EXERCICIO_FEITO"].ToString() + " / " + dr["QTD_EXERCICIO_TOTAL"].ToString();
                string chk = dr["QTD_CHECKPOINT_FEITO"].ToString() + " / " + dr["QTD_CHECKPOINT_TOTAL"].ToString();
                string rec = dr["QTD_RECORD_FEITO"].ToString() + " / " + dr["QTD_RECORD_TOTAL"].ToString();


                // QTD_EXERCICIO_GOALS_OK is converted whenever the total is not null, so it must
                // then hold a number too.
                if (dr["QTD_EXERCICIO_GOALS_TOT"] != DBNull.Value)
                {
                    var total_exercicio = Convert.ToInt32(dr["QTD_EXERCICIO_GOALS_TOT"]);
                    var conc_exercicio = Convert.ToInt32(dr["QTD_EXERCICIO_GOALS_OK"]);
                    if (total_exercicio > 0)
                    {
                        // Integer division truncates: 2 of 3 goals gives 200 / 3 = 66, producing
                        // "(66%) 5 / 8".
                        ex = "(" + (conc_exercicio * 100 / total_exercicio) + "%) " + ex;
                    }
                }

                if (dr["QTD_CHECKPOINT_GOALS_TOT"] != DBNull.Value)
                {
                    var total_checkpoint = Convert.ToInt32(dr["QTD_CHECKPOINT_GOALS_TOT"]);
                    var conc_checkpoint = Convert.ToInt32(dr["QTD_CHECKPOINT_GOALS_OK"]);

                    // A QTD_CHECKPOINT_TOTAL of 0 gives a done/total ratio of 0.
                    decimal concluido = Convert.ToDecimal(dr["QTD_CHECKPOINT_FEITO"]);
                    decimal total = Convert.ToDecimal(dr["QTD_CHECKPOINT_TOTAL"]);
                    decimal porcentagem = total > 0 ? concluido / total : 0;


                    if (total_checkpoint > 0)
                    {
                        // The goals ratio is scaled by the done/total ratio and rounded by
                        // Convert.ToInt32, which rounds halves to even: 3 of 4 goals with 5 of 10
                        // checkpoints done gives 3 × 0.5 × 100 / 4 = 37.5, shown as "(38%)".
                        chk = "(" + Convert.ToInt32((conc_checkpoint * porcentagem * 100) / total_checkpoint) + "%) " + chk;
                    }
                }



                // Starts a new student. Their summary row is written before any of their task
                // tables.
                if (ultimoCGM != cgm)
                {
                    ultimoCGM = cgm;

                    // Six blank cells make one empty full row, separating the previous student's
                    // task rows from this summary.
                    if (mudouAluno)
                    {
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                        table.AddCell(new PdfPCell(new Phrase(" ", baseFontNormal)) { Border = 0 });
                    }

                    mudouAluno = false;
                    
                    table.AddCell(new PdfPCell(new Phrase(cgm, baseFontNormal)) { Border = 0 });
                    table.AddCell(new PdfPCell(new Phrase(nomeAluno, baseFontNormal)) { Border = 0 });
                    table.AddCell(new PdfPCell(new Phrase(grp, baseFontNormal)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
                    table.AddCell(new PdfPCell(new Phrase(ex, baseFontNormal)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
                    table.AddCell(new PdfPCell(new Phrase(chk, baseFontNormal)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });
                    table.AddCell(new PdfPCell(new Phrase(rec, baseFontNormal)) { Border = 0, HorizontalAlignment = Element.ALIGN_RIGHT });

                    // The summary is added to the document at once so it comes before the task
                    // tables added below, and a fresh table is started for the next student.
                    document.Add(table);
                    table = new PdfPTable(new float[] { 5f, 25f, 12f, 12f, 12f, 12f });
                    table.TotalWidth = document.PageSize.Width - 10;
                    table.WidthPercentage = 75;
                    table.DefaultCell.Padding = 2;
                    table.DefaultCell.Border = 0;
                }


                // Rows without a DS_TITULO add no task line and leave mudouAluno as it was, so a
                // student with only such rows is not followed by a spacer.
                if (dr["DS_TITULO"] != DBNull.Value)
                {
                    //Linha dos Aluno  -- 3 dá descritivo de Conceitos das notas
                    PdfPTable tDia = new PdfPTable(new float[] { 25f, 5f, 5f, 5f, 5f, 5f, 10f });
                    tDia.TotalWidth = document.PageSize.Width - 10;
                    tDia.WidthPercentage = 65;
                    tDia.DefaultCell.Padding = 2;
                    tDia.DefaultCell.Border = 0;
                    // ID_SITUACAO is compared as text: 1 and 100 map to Aluno, 2 to Professor, 3
                    // to Finalizado, and any other value, including null, to Outros.
                    string situacao = "Outros";
                    if (dr["ID_SITUACAO"].ToString() == "1") situacao = "Aluno";
                    else if (dr["ID_SITUACAO"].ToString() == "100") situacao = "Aluno";
                    else if (dr["ID_SITUACAO"].ToString() == "2") situacao = "Professor";
                    else if (dr["ID_SITUACAO"].ToString() == "3") situacao = "Finalizado"; 

                    tDia.AddCell(new PdfPCell(new Phrase(dr["DS_TITULO"].ToString(), baseFontSmall)) { Border = 0 });
                    // Only status 3 shows the five score cells.
                    if (dr["ID_SITUACAO"].ToString() == "3")
                    {
                        tDia.AddCell(new PdfPCell(new Phrase("S/" + dr["NT_S"].ToString(), baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("CC/" + dr["NT_CC"].ToString(), baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("V/" + dr["NT_V"].ToString(), baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("TC/" + dr["NT_TC"].ToString(), baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("(" + dr["NT_TT"].ToString() + ")", baseFontSmall)) { Border = 0 });
                    }
                    else
                    {
                        // A PdfPTable row is complete only after all seven cells are added, so
                        // these five empty cells keep the status text in the last column instead
                        // of shifting it left.
                        tDia.AddCell(new PdfPCell(new Phrase("", baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("", baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("", baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("", baseFontSmall)) { Border = 0 });
                        tDia.AddCell(new PdfPCell(new Phrase("", baseFontSmall)) { Border = 0 });
                    }
                    tDia.AddCell(new PdfPCell(new Phrase("(" + situacao + ")",baseFontSmall)) { Border = 0 });


                    
                    document.Add(tDia);
                    
                    mudouAluno = true;
                }
                
            }
           
            
        }
        

        /// <summary>
        /// Returns PDF
        /// </summary>
        public byte[] getPDF()
        {
            // Closing fires the last page's OnEndPage and writes the rest of the PDF into ms, so
            // ToArray must come after it; after this no more content can be added.
            document.Close();
            byte[] bytes = ms.ToArray();
            w.Flush();
            ms.Flush();
            ms.Close();
            return bytes;
        }
    }


    /// <summary>
    /// Draws the same header on every page: school name, report title, professor, page number,
    /// print date and time, and a rule beneath them.
    /// </summary>
    public class PdfHeaderEvent_Extrato : PdfPageEventHelper
    {
        private PdfContentByte cb;
        private BaseFont bf;
        /// <summary>
        /// Replaced by the current time in OnOpenDocument, so the header shows when the document
        /// was opened.
        /// </summary>
        private DateTime PrintTime = DateTime.Now;

        public string NmProfessor { get; set; }
        /// <summary>
        /// Set once in OnOpenDocument and reused unchanged on every page.
        /// </summary>
        public string DtEmissao;
        public string HrEmissao;
        /// <summary>
        /// Page counter read and advanced by each OnEndPage call.
        /// </summary>
        public int NrPagina;

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                NrPagina = 1;
                PrintTime = DateTime.Now;
                // Builds dd/MM/yyyy from zero-padded parts; day 5 of month 3 gives "05/03/"
                // followed by the four-digit year.
                DtEmissao = PrintTime.Day.ToString("D2") + "/" + PrintTime.Month.ToString("D2") + "/" + PrintTime.Year.ToString("D4");
                HrEmissao = PrintTime.Hour.ToString("D2") + ":" + PrintTime.Minute.ToString("D2");
                bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                cb = writer.DirectContent;

            }
            catch (DocumentException)
            {
            }
            catch (System.IO.IOException)
            {
            }
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);

            Font baseFontNormalSm = new Font(Font.HELVETICA, 7.5f, Font.NORMAL);
            Font baseFontNormalSmBold = new Font(Font.HELVETICA, 7.5f, Font.BOLD);
            Font baseFontNormal = new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.Black);

            // TotalWidth must be set because the table is drawn at an absolute position, where
            // WidthPercentage has no effect; columns split the width 30:10.
            PdfPTable tbHeaderMain = new PdfPTable(new float[] { 30f, 10f })
            {
                TotalWidth = document.PageSize.Width - 20,
                WidthPercentage = 80
            };

            tbHeaderMain.AddCell(new PdfPCell(new Phrase("Escola Modelo", baseFontNormal)) { Border = Rectangle.NO_BORDER });
            // Post-increment prints the current number and then advances it, so the first page
            // shows "01" and the second "02".
            tbHeaderMain.AddCell(new PdfPCell(new Phrase("Página: " + (NrPagina++).ToString("D2"), baseFontNormalSm)) { Border = Rectangle.NO_BORDER, HorizontalAlignment = Element.ALIGN_RIGHT });

            tbHeaderMain.AddCell(new PdfPCell(new Phrase("Relações de Tarefas por Professor", baseFontNormal)) { Border = Rectangle.NO_BORDER });
            tbHeaderMain.AddCell(new PdfPCell(new Phrase(DtEmissao, baseFontNormalSm)) { Border = Rectangle.NO_BORDER, HorizontalAlignment = Element.ALIGN_RIGHT });

            tbHeaderMain.AddCell(new PdfPCell(new Phrase("Professor: " + NmProfessor, baseFontNormalSmBold)) { Border = Rectangle.NO_BORDER });
            tbHeaderMain.AddCell(new PdfPCell(new Phrase(HrEmissao, baseFontNormalSm)) { Border = Rectangle.NO_BORDER, HorizontalAlignment = Element.ALIGN_RIGHT });

            tbHeaderMain.AddCell(new PdfPCell(new Phrase(" ", baseFontNormalSm)) { Border = Rectangle.NO_BORDER, Colspan = 2 });
            // The empty row with only a top border draws the line under the header, after a blank
            // row of spacing.
            tbHeaderMain.AddCell(new PdfPCell(new Phrase(" ", baseFontNormalSm)) { Border = Rectangle.TOP_BORDER, Colspan = 2 });


            // Writes all rows (0 to -1) directly onto the page with the top-left corner at x 10, 5
            // points below the top edge, inside the 70-point top margin.
            tbHeaderMain.WriteSelectedRows(0, -1, 10, document.PageSize.Height - 5, writer.DirectContent);
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
        } 

    }
}
