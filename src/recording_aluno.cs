/*
 * Releases recordings to a student or to a class, lists the recordings in a class's release view,
 * and serves the correction screens: a student's recordings in a class and the message thread for
 * one of them. Writes call PCK_ stored procedures with id_passaporte first. Each read clears the
 * DB parameters, builds a dbquery over a view and wraps the table as a single entity, a plain list
 * or a WISELista whose counters equal the row count. The two correction queries share one builder,
 * where a recording ID of 0 means no recording filter.
 */
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;
using System.Data;
using ralvelin.com.conexao;
using fentera.entity.inputs;


namespace fentera.negocio
{
    public class recording_aluno : BaseNegocio, irecording_aluno
    {
        public long liberar_recording_aluno(tb_recording_aluno recording_aluno)
        {
            // Only the student and recording IDs are sent along with the passport ID, and the
            // procedure's return value is passed through unchanged.
            string cmd = "PCK_POR_MEMOCLASS.RECORDING_LIBERAR_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", recording_aluno.ID_ALUNO);
            DB.ParameterAdd("P_ID_MEMO_RECODING", recording_aluno.ID_MEMO_RECORDING);

            return ExecuteProcedure(cmd);
        }


        public long liberar_recording_turma(long id_memo_recording, long codigo_turma)
        {
            // The class-level release sends the class code as P_ACCESS_TURMA in place of a student
            // ID.
            string cmd = "PCK_POR_MEMOCLASS.RECORDING_LIBERAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_MEMO_RECORDING", id_memo_recording);
            DB.ParameterAdd("P_ACCESS_TURMA", codigo_turma);

            return ExecuteProcedure(cmd);
        }




        public WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma)
        {
            // An empty text skips the title filter, so this overload lists every row of the view
            // for the class.
            return listar_recording_liberacao(codigo_turma, "");
        }
        public WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma, string filtroMyText)
        {
            WISELista<tb_recording_turma> w = new WISELista<tb_recording_turma>();

            DataTable c = _query_recording_aluno(codigo_turma, filtroMyText);

            w.list = tb_recording_turma.CreateList(c);
            w.paginacao = new WISEPaginacao();

            // These lists are not paged. Twelve rows give primeiro 1 and ultimo, quantidade and
            // total 12, while no rows set all four to 0.
            if (c.Rows.Count > 0)
            {
                w.paginacao.primeiro = 1;
                w.paginacao.ultimo = c.Rows.Count;
                w.paginacao.quantidade = w.paginacao.ultimo;
                w.paginacao.total = w.paginacao.ultimo;
            }
            else
            {
                w.paginacao.primeiro = w.paginacao.ultimo = w.paginacao.quantidade = w.paginacao.total = 0;
            }

            return w;
        }

        private DataTable _query_recording_aluno(long codigoTurma, string descricao)
        {

            DB.ParameterClear();

            dbquery c = new dbquery();

            // Reads the class-release view, including FL_LIBERADO, filtered by class code. Here
            // the filter values are also passed as the third filtroAdd argument.
            c.TabelaAdd("VW_RECORDING_LIBERAR_TURMA");
            c.Campo_Add("ID_MEMO_RECORDING");
            c.Campo_Add("DS_TITULO");
            c.Campo_Add("ID_NIVEL");
            c.Campo_Add("DS_NIVEL");
            c.Campo_Add("DS_INTRO");
            c.Campo_Add("ID_SITUACAO");
            c.Campo_Add("DT_INCL");
            c.Campo_Add("FL_LIBERADO");

            DB.ParameterAdd("VW_RECORDING_LIBERAR_TURMA.CODIGO", codigoTurma);
            c.filtroAdd("CODIGO", dbquery.tipoFiltro.IGUAL, codigoTurma.ToString());

            // Both null and empty text skip the title filter, so callers can pass either to mean
            // no filter.
            if (descricao != null && descricao != "")
            {
                DB.ParameterAdd("VW_RECORDING_LIBERAR_TURMA.DS_TITULO", descricao);
                c.filtroAdd("DS_TITULO", dbquery.tipoFiltro.ILIKE, descricao);
            }

            // Rows come back by title ascending, and the lists built from them keep that order.
            c.Ordenacao_Add("DS_TITULO", "asc");
            
            return DB.ExecuteQuery(c);
        }

        public WISELista<fentera.entity.tb_recording> listar_recording_aluno(long codigo_turma)
        {
            WISELista<fentera.entity.tb_recording> w = new WISELista<fentera.entity.tb_recording>();

                // Reuses the release-view query with no title filter, but reads the rows as
                // tb_recording rather than tb_recording_turma.
                DataTable c = _query_recording_aluno(codigo_turma, "");

                w.list = tb_recording.CreateList(c);
                w.paginacao = new WISEPaginacao();

                if (c.Rows.Count > 0)
                {
                    w.paginacao.primeiro = 1;
                    w.paginacao.ultimo = c.Rows.Count;
                    w.paginacao.quantidade = w.paginacao.ultimo;
                    w.paginacao.total = w.paginacao.ultimo;
                }
                else
                {
                    w.paginacao.primeiro = w.paginacao.ultimo = w.paginacao.quantidade = w.paginacao.total = 0;
                }
           
            return w;
        }

        /** métodos referente a correção da atividade do aluno **/
        #region correção atividades
        public WISELista<tb_recording> listar_recording_correcao(long id_aluno, long id_turma, string filtroMyText)
        {
            WISELista<fentera.entity.tb_recording> w = new WISELista<fentera.entity.tb_recording>();

            // Lists every recording of the student in the class, because the helper passes 0 as
            // the recording ID.
            DataTable c = _query_recording_corrigir_aluno(id_aluno, id_turma, filtroMyText);

            w.list = tb_recording.CreateList(c);
            w.paginacao = new WISEPaginacao();

            if (c.Rows.Count > 0)
            {
                w.paginacao.primeiro = 1;
                w.paginacao.ultimo = c.Rows.Count;
                w.paginacao.quantidade = w.paginacao.ultimo;
                w.paginacao.total = w.paginacao.ultimo;
            }
            else
            {
                w.paginacao.primeiro = w.paginacao.ultimo = w.paginacao.quantidade = w.paginacao.total = 0;
            }

            return w;
        }


        private DataTable _query_recording_corrigir_aluno(long id_aluno, long id_turma, string filtroMyText)
        {
            // A recording ID of 0 turns off the recording filter in the four-argument overload.
            return _query_recording_corrigir_aluno(0, id_aluno, id_turma, filtroMyText);
        }

        /// <summary>
        /// The recording filter is applied only when id_memo_recording is greater than 0, and the
        /// title filter only when a title is given; class and student are always filtered.
        /// </summary>
        private DataTable _query_recording_corrigir_aluno(long id_memo_recording, long id_aluno, long id_turma, string filtroMyText = null)
        {

            DB.ParameterClear();

            dbquery c = new dbquery();
            c.TabelaAdd("VW_RECORDING_ALUNO_TURMA");
            c.Campo_Add("ID_ALUNO");
            c.Campo_Add("ID_MEMO_RECORDING");
            c.Campo_Add("DH_AUDIO_ALUNO");
            c.Campo_Add("DS_AUDIO_ALUNO");
            c.Campo_Add("DS_TITULO");
            c.Campo_Add("ID_NIVEL");
            c.Campo_Add("DS_NIVEL");
            c.Campo_Add("DS_AUDIO");
            c.Campo_Add("DS_VIDEO");
            c.Campo_Add("ID_SITUACAO");
            c.Campo_Add("DT_INCL");
            c.Campo_Add("DS_INTRO");
            c.Campo_Add("QTD_MSG");

            if (id_memo_recording > 0)
            {
                //filtro pelo memo_recording solicitado
                DB.ParameterAdd("VW_RECORDING_ALUNO_TURMA.ID_MEMO_RECORDING", id_memo_recording);
                c.filtroAdd("ID_MEMO_RECORDING", dbquery.tipoFiltro.IGUAL, id_memo_recording.ToString());
            }
                
            DB.ParameterAdd("VW_RECORDING_ALUNO_TURMA.ID_TURMA", id_turma);
            c.filtroAdd("ID_TURMA", dbquery.tipoFiltro.IGUAL, id_turma.ToString());

            DB.ParameterAdd("VW_RECORDING_ALUNO_TURMA.ID_ALUNO", id_aluno);
            c.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.IGUAL, id_aluno.ToString());

            // Only null skips the title filter here. An empty string still adds an ILIKE filter on
            // DS_TITULO, whereas _query_recording_aluno treats empty text as no filter.
            if (filtroMyText != null)
            {
                DB.ParameterAdd("VW_RECORDING_ALUNO_TURMA.DS_TITULO", filtroMyText);
                c.filtroAdd("DS_TITULO", dbquery.tipoFiltro.ILIKE, filtroMyText);
            }

            c.Ordenacao_Add("DS_TITULO", "asc");


            return DB.ExecuteQuery(c);
        }



        public tb_recording_aluno obtem_recording_corrigir(long id_aluno, long id_memo_recording, long id_turma)
        {
            // The recording ID moves to the first argument of the builder, and the title text
            // stays at its null default. The result is this student's row for one recording in one
            // class, read into one entity.
            return tb_recording_aluno.Create(_query_recording_corrigir_aluno(id_memo_recording, id_aluno, id_turma));
        }


        public long enviar_mensagem(tb_recording_mensagem recording)
        {
            // The attachment fields are reset on the caller's own object, so a message sent here
            // carries no attachment, whatever the caller set.
            recording.TP_ANEXO = 0;
            recording.DS_ANEXO = null;
            return _update_mensagem_recording(recording, false);
        }

        private long _update_mensagem_recording(tb_recording_mensagem recording, bool isEnviar)
        {
            string cmd = "";

            // Every message goes through this one procedure, which receives both the student and
            // professor IDs together with the situation.
            cmd = "PCK_POR_MOBILE.MEMOCLASS_RECORDING_NOVAMSG_PROFESSOR";


            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", recording.ID_ALUNO);
            DB.ParameterAdd("P_ID_MEMO_RECORDING", recording.ID_MEMO_RECORDING);
            DB.ParameterAdd("P_DS_MSG", recording.DS_MSG);
            DB.ParameterAdd("P_TP_ANEXO ", recording.TP_ANEXO);
            DB.ParameterAdd("P_DS_ANEXO", recording.DS_ANEXO);
            DB.ParameterAdd("P_ID_PROFESSOR", recording.ID_PROFESSOR);
            DB.ParameterAdd("P_ID_SITUACAO", recording.ID_SITUACAO);

            return (ExecuteProcedure(cmd));
        }


        public List<tb_recording_mensagem> obtem_lista_mensagens_recording(long id_aluno, long id_memo_recording, long id_turma)
        {
            // Returns the whole thread as a plain list, without WISELista counters.
            return tb_recording_mensagem.CreateList(_query_recording_messenger_listageral(id_aluno, id_memo_recording, id_turma));
        }


        /// <summary>
        /// Query que extrá a listagem de menssagens referente a pagina de recording
        /// </summary>
        private DataTable _query_recording_messenger_listageral(long id_aluno, long id_memo_recording, long id_turma)
        {

            DB.ParameterClear();

            dbquery c = new dbquery();

            c.TabelaAdd("VW_RECORDING_MENSAGENS");
            c.Campo_Add("ID_MSG");
            c.Campo_Add("DS_ANEXO");
            c.Campo_Add("TP_ORIGEM");
            c.Campo_Add("FL_DIR");
            c.Campo_Add("ID_ALUNO");
            c.Campo_Add("ID_SEQ");
            c.Campo_Add("ID_MEMO_RECORDING");
            c.Campo_Add("ID_NIVEL");
            c.Campo_Add("DS_NIVEL");
            c.Campo_Add("ID_PROFESSOR");
            c.Campo_Add("DS_MSG");
            c.Campo_Add("DH_MSG");
            c.Campo_Add("NM_ALUNO");
            c.Campo_Add("NM_PROFESSOR");
            c.Campo_Add("ID_SITUACAO");
            c.Campo_Add("CODIGO_TURMA");

            // The origin type is fixed at 2, and student, recording and class come from the
            // caller; a message is listed only when all four match.
            DB.ParameterAdd("VW_RECORDING_MENSAGENS.TP_ORIGEM", 2);
            c.filtroAdd("TP_ORIGEM", dbquery.tipoFiltro.IGUAL, string.Empty);

            DB.ParameterAdd("VW_RECORDING_MENSAGENS.ID_ALUNO", id_aluno);
            c.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.IGUAL, string.Empty);

            DB.ParameterAdd("VW_RECORDING_MENSAGENS.ID_MEMO_RECORDING", id_memo_recording);
            c.filtroAdd("ID_MEMO_RECORDING", dbquery.tipoFiltro.IGUAL, string.Empty);

            DB.ParameterAdd("VW_RECORDING_MENSAGENS.CODIGO_TURMA", id_turma);
            c.filtroAdd("CODIGO_TURMA", dbquery.tipoFiltro.IGUAL, string.Empty);

            // The highest ID_SEQ comes first.
            c.Ordenacao_Add("ID_SEQ", "desc");

            return DB.ExecuteQuery(c);
        }


        #endregion
    }

}
