/*
 * Reads pending-message data for one teacher from two database views, a text view and a recording
 * view, using SQL assembled by concatenating the teacher id. The private list queries feed entity
 * creation, while the two count methods sum the QTDE column directly. Each query method clears the
 * shared DB parameter list first and returns null or 0 when the id is not positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using fentera.interfaces;
using fentera.entity;
using fentera.comum;

namespace fentera.negocio
{
    public class mensagem_professor : BaseNegocio, imensagem
    {
        /// <summary>
        /// Returns at most 1000 rows of the text view for the teacher, or null when id_professor is
        /// zero or negative, without touching the database.
        /// </summary>
        private DataTable _query_texto_messenger_listaprofessor(long id_professor)
        {
            DB.ParameterClear();
            if (id_professor > 0)
            {
                string sql = "SELECT TOP (1000) TURMA ,ALUNO,ACCESS_TURMA,ID_PROFESSOR,QTDE, ID_ALUNO,  ID_TURMA FROM VM_MENSAGENS_PROFESSOR ";
                sql += " WHERE ID_PROFESSOR =  " + id_professor;

                DataTable tbResultado = DB.ExecuteQuery(sql);
                return tbResultado;
            }
            return null;
        }

        /// <summary>
        /// Same shape as the text query, but it also reads DS_TITULO, ID_ORIGEM and TP_ORIGEM and
        /// keeps only rows whose TP_ORIGEM is 2.
        /// </summary>
        private DataTable _query_texto_messenger_recording_listaprofessor(long id_professor)
        {
            DB.ParameterClear();
            if (id_professor > 0)
            {
                string sql = "SELECT TOP (1000) TURMA ,ALUNO,ACCESS_TURMA,DS_TITULO,ID_PROFESSOR,QTDE, ID_ALUNO, ID_ORIGEM, ID_TURMA, TP_ORIGEM FROM VW_MENSAGENS_PROFESSOR_RECORDING";
                sql += " WHERE ID_PROFESSOR =  " + id_professor;
                sql += " AND TP_ORIGEM =  2 ";

                DataTable tbResultado = DB.ExecuteQuery(sql);
                return tbResultado;
            }
            return null;

        }

        /// <summary>
        /// Maps the text-view rows to entities; a non-positive id hands CreateList the null from
        /// the query.
        /// </summary>
        public List<tb_mensagens_professor> obtem_lista_mensagens_pendentes(long id_profesor)
        {
            return tb_mensagens_professor.CreateList(_query_texto_messenger_listaprofessor(id_profesor));
        }

        public long obtem_qtd_pendentes_mytext(long id_professor)
        {
            DB.ParameterClear();
            if (id_professor > 0)
            {
                string sql = "select sum(QTDE) AS QTDE from VM_MENSAGENS_PROFESSOR ";
                sql += "where ID_PROFESSOR = " + id_professor;

                DataTable tbResultado = DB.ExecuteQuery(sql);
                // SUM over no matching rows still yields one row holding NULL, so the DBNull check
                // makes the method return 0 rather than parse it.
                if (tbResultado.Rows.Count > 0 && tbResultado.Rows[0]["QTDE"] != DBNull.Value)
                {
                    // Example: two rows with QTDE 3 and 4 sum to 7, read as Int64 and returned as
                    // 7.
                    return Int64.Parse(FormataDados.getDBInt64(tbResultado.Rows[0], "QTDE").ToString());
                }


            }
            return 0;
        }

        /// <summary>
        /// Sums the recording view's rows with TP_ORIGEM 2, as obtem_qtd_pendentes_mytext sums the
        /// text view.
        /// </summary>
        public long obtem_qtd_pendentes_recording(long id_professor)
        {
            DB.ParameterClear();
            if (id_professor > 0)
            {
                string sql = "select sum(QTDE) AS QTDE from VW_MENSAGENS_PROFESSOR_RECORDING ";
                sql += "where ID_PROFESSOR = " + id_professor;
                sql += " AND TP_ORIGEM =  2 ";

                DataTable tbResultado = DB.ExecuteQuery(sql);

                // Same NULL guard as the text count: a teacher with no TP_ORIGEM 2 rows gets 0.
                if (tbResultado.Rows.Count > 0 && tbResultado.Rows[0]["QTDE"] != DBNull.Value)
                {
                    return Int64.Parse(FormataDados.getDBInt64(tbResultado.Rows[0], "QTDE").ToString());
                }

            }

            return 0;

        }
    }
}
