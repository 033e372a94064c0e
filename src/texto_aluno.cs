/*
 * Handles students' texts: releasing a text to a student or a class through stored procedures,
 * listing texts for a class or for a student's corrections, loading correction messages, and
 * saving or sending a teacher's correction. Public list methods call private builders that
 * assemble a dbquery against a view, and every builder clears the shared DB parameter list before
 * pairing each ParameterAdd with a filtroAdd on the same column. Correction writes go through
 * _update_mensagem, which picks one of three procedures from ID_SITUACAO and a send flag. Before
 * that call, a public wrapper sets the attachment fields and, in most of them, ID_SITUACAO. List
 * results are wrapped in a WISELista whose paging covers the whole result as one page.
 */
using System.Collections.Generic;
using System.Data;
using fentera.interfaces;
using fentera.entity;

namespace fentera.negocio
{
    public class texto_aluno : BaseNegocio, itexto_aluno
    {
        #region Public ...

        /// <summary>
        /// Runs the student-release procedure with the current passport id, the student id and the
        /// text id, and returns whatever ExecuteProcedure yields.
        /// </summary>
        public long liberar_aluno(tb_mytext_aluno mytext_aluno)
        {
            string procedure = "PCK_POR_MEMOCLASS.MYTEXT_LIBERAR_ALUNO";

            // Starts the parameter list empty, so the procedure gets just the three parameters
            // added below.
            DB.ParameterClear();

            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", mytext_aluno.ID_ALUNO);
            DB.ParameterAdd("P_ID_MEMO_TEXTO", mytext_aluno.ID_MEMO_TEXTO);

            return this.ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Class-wide counterpart of liberar_aluno: the class code goes to the procedure as
        /// P_ACCESS_TURMA instead of a student id.
        /// </summary>
        public long liberar_turma(long id_memo_texto, long codigo_turma)
        {
            string ds_procedure = "PCK_POR_MEMOCLASS.MYTEXT_LIBERAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
            DB.ParameterAdd("P_ID_MEMO_TEXTO", id_memo_texto);
            DB.ParameterAdd("P_ACCESS_TURMA", codigo_turma);

            return this.ExecuteProcedure(ds_procedure);
        }

        /// <summary>
        /// Paging is derived from the row count alone. Example: 25 rows give primeiro 1, ultimo 25,
        /// quantidade 25 and total 25.
        /// </summary>
        public WISELista<tb_mytext> listar(long codigo_turma, string descricao)
        {
            WISELista<tb_mytext> lista = new WISELista<tb_mytext>();
            DataTable dtLista = _query_texto_aluno(codigo_turma, descricao);

            lista.list = tb_mytext.CreateList(dtLista);

            lista.paginacao = new WISEPaginacao();

            if (dtLista.Rows.Count > 0)
            {
                lista.paginacao.primeiro = 1;
                lista.paginacao.ultimo = dtLista.Rows.Count;
                lista.paginacao.quantidade = lista.paginacao.ultimo;
                lista.paginacao.total = lista.paginacao.ultimo;
            }
            else
            {
                // With no rows, the chained assignment sets all four paging fields to 0, so
                // primeiro is 0 rather than 1.
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }

        /// <summary>
        /// Passes an empty string, which _query_texto_aluno treats as no title filter.
        /// </summary>
        public WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma)
        {
            return listar_liberacao(codigo_turma, "");
        }

        /// <summary>
        /// Same query and paging as listar, but the rows are mapped to tb_mytext_turma.
        /// </summary>
        public WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma, string filtroMyText)
        {
            WISELista<tb_mytext_turma> lista = new WISELista<tb_mytext_turma>();
            DataTable dtLista = _query_texto_aluno(codigo_turma, filtroMyText);

            lista.list = tb_mytext_turma.CreateList(dtLista);

            lista.paginacao = new WISEPaginacao();

            if (dtLista.Rows.Count > 0)
            {
                lista.paginacao.primeiro = 1;
                lista.paginacao.ultimo = dtLista.Rows.Count;
                lista.paginacao.quantidade = lista.paginacao.ultimo;
                lista.paginacao.total = lista.paginacao.ultimo;
            }
            else
            {
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }

        /// <summary>
        /// Same result as listar with an empty description: every text for the class, with no title
        /// filter.
        /// </summary>
        public WISELista<tb_mytext> listar_aluno(long codigo_turma)
        {
            WISELista<tb_mytext> lista = new WISELista<tb_mytext>();
            DataTable dtLista = _query_texto_aluno(codigo_turma, "");

            lista.list = tb_mytext.CreateList(dtLista);

            lista.paginacao = new WISEPaginacao();

            if (dtLista.Rows.Count > 0)
            {
                lista.paginacao.primeiro = 1;
                lista.paginacao.ultimo = dtLista.Rows.Count;
                lista.paginacao.quantidade = lista.paginacao.ultimo;
                lista.paginacao.total = lista.paginacao.ultimo;
            }
            else
            {
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }

        #endregion Public ...

        #region Métodos de Acesso...

        /// <summary>
        /// Selects eight columns from VW_MYTEXT_LIBERAR_TURMA. The class code is always a filter, a
        /// COMO match on the title is added when a description is given, and rows are sorted by
        /// title ascending.
        /// </summary>
        private DataTable _query_texto_aluno(long codigoTurma, string descricao)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("VW_MYTEXT_LIBERAR_TURMA", "");
            query.Campo_Add("ID_MEMO_TEXTO");
            query.Campo_Add("DS_TITULO");
            query.Campo_Add("ID_NIVEL");
            query.Campo_Add("DS_NIVEL");
            query.Campo_Add("DS_INTRO");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("DT_INCL");
            query.Campo_Add("FL_LIBERADO");

            // The class filter is always applied, so a class code with no rows gives an empty
            // table.
            DB.ParameterAdd("VW_MYTEXT_LIBERAR_TURMA.CODIGO", codigoTurma);
            query.filtroAdd("CODIGO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, codigoTurma.ToString(), true);
            // Only an empty string skips the title filter; a null description passes this check
            // and the filter is added with it.
            if (descricao != "")
            {
                DB.ParameterAdd("VW_MYTEXT_LIBERAR_TURMA.DS_TITULO", descricao);
                query.filtroAdd("DS_TITULO", ralvelin.com.conexao.dbquery.tipoFiltro.COMO, descricao, true);
            }

            // Sorting by title gives every list method built on this query alphabetical order.
            query.Ordenacao_Add("DS_TITULO", "asc");

            DataTable tbResultado = DB.ExecuteQuery(query);
            return tbResultado;
        }

        /// <summary>
        /// Sets the student's text to ID_SITUACAO 2 and returns nothing, so callers get no count of
        /// affected rows.
        /// </summary>
        public void capturar(long id_aluno, long id_memo_texto)
        {
            _query_capturar(id_aluno, id_memo_texto);
        }

        /// <summary>
        /// Lists the student's texts in one class, using the same whole-result paging as listar.
        /// </summary>
        public WISELista<tb_mytext> listar_correcao(long id_aluno, long id_turma, string filtroMyText)
        {
            WISELista<tb_mytext> lista = new WISELista<tb_mytext>();
            DataTable dtLista = _query_lista_texto_correcao_aluno(id_aluno, id_turma, filtroMyText);

            lista.list = tb_mytext.CreateList(dtLista);

            lista.paginacao = new WISEPaginacao();

            if (dtLista.Rows.Count > 0)
            {
                lista.paginacao.primeiro = 1;
                lista.paginacao.ultimo = dtLista.Rows.Count;
                lista.paginacao.quantidade = lista.paginacao.ultimo;
                lista.paginacao.total = lista.paginacao.ultimo;
            }
            else
            {
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }

        /// <summary>
        /// The rows come sorted by ID_SEQ descending, highest sequence first, before Create builds
        /// the message.
        /// </summary>
        public tb_mytext_mensagem obtem_texto_corrigir(long id_aluno, long id_memo_texto)
        {
            return tb_mytext_mensagem.Create(_query_texto_messenger(id_aluno, id_memo_texto));
        }

        /// <summary>
        /// Looks up by message id alone, through the overload that also reads titles, names,
        /// situation and class code.
        /// </summary>
        public tb_mytext_mensagem obtem_texto_corrigir(long id_msg)
        {
            return tb_mytext_mensagem.Create(_query_texto_messenger(id_msg));
        }

        /// <summary>
        /// Returns every matching message in the thread, highest ID_SEQ first, rather than a single
        /// one.
        /// </summary>
        public List<tb_mytext_mensagem> obtem_lista_mensagens_texto(long id_aluno, long id_memo_texto, long id_turma)
        {
            return tb_mytext_mensagem.CreateList(_query_texto_messenger_listageral(id_aluno, id_memo_texto, id_turma));
        }

        /// <summary>
        /// Lists the student's texts in one class whose ID_SITUACAO is not 10, with open and total
        /// message counts, sorted by title.
        /// </summary>
        private DataTable _query_lista_texto_correcao_aluno(long id_aluno, long id_turma, string filtroMyText)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("VW_MEMO_TEXTOS_ALUNO", "");
            query.Campo_Add("ID_MEMO_TEXTO");

            DB.ParameterAdd("VW_MEMO_TEXTOS_ALUNO.ID_SITUACAO", 10);
            query.filtroAdd("ID_SITUACAO", ralvelin.com.conexao.dbquery.tipoFiltro.DIFERENTE, "10", true);

            DB.ParameterAdd("VW_MEMO_TEXTOS_ALUNO.ID_ALUNO", id_aluno);
            query.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, id_aluno.ToString(), true);

            DB.ParameterAdd("VW_MEMO_TEXTOS_ALUNO.ID_TURMA", id_turma);
            query.filtroAdd("ID_TURMA", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, id_turma.ToString(), true);

            query.Campo_Add("DS_TITULO");
            query.Campo_Add("DS_INTRO");
            query.Campo_Add("ID_NIVEL");
            query.Campo_Add("DT_INCL");
            // NIVEL is aliased to DS_NIVEL so these rows carry the same column name as the other
            // text queries mapped by tb_mytext.
            query.Campo_Add("NIVEL AS DS_NIVEL");
            query.Campo_Add("NR_MSG_ABERTAS");
            query.Campo_Add("NR_MSG");

            // Unlike _query_texto_aluno, this checks only for null, so an empty string still adds
            // a COMO filter on the title.
            if (filtroMyText != null)
            {
                DB.ParameterAdd("VW_MEMO_TEXTOS_ALUNO.DS_TITULO", filtroMyText);
                query.filtroAdd("DS_TITULO", ralvelin.com.conexao.dbquery.tipoFiltro.COMO, filtroMyText, true);
            }

            query.Ordenacao_Add("DS_TITULO", "asc");

            DataTable tbResultado = DB.ExecuteQuery(query);
            return tbResultado;
        }

        private void _query_capturar(long id_aluno, long id_memo_texto)
        {
            DB.ParameterClear();
            // The ids are concatenated into the UPDATE; every row matching the student and text
            // pair moves to ID_SITUACAO 2.
            string sql = "UPDATE TB_MEMO_TEXTOS_ALUNO SET ID_SITUACAO = 2 WHERE ID_ALUNO = " + id_aluno + " AND ID_MEMO_TEXTO = " + id_memo_texto;
            DB.ExecuteQuery(sql);
        }

        /// <summary>
        /// Reads the correction rows for one student and text, kept to TP_ORIGEM 1 and FL_DIR 0,
        /// with the NT_ grade columns.
        /// </summary>
        private DataTable _query_texto_messenger(long id_aluno, long id_memo_texto)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("VW_MYTEXT_TEXTO_CORRIGIR", "");

            query.Campo_Add("ID_MSG");
            query.Campo_Add("DS_ANEXO");
            query.Campo_Add("TP_ORIGEM");
            query.Campo_Add("FL_DIR");
            query.Campo_Add("ID_ALUNO");
            query.Campo_Add("ID_SEQ");
            query.Campo_Add("ID_MEMO_TEXTO");
            query.Campo_Add("ID_NIVEL");
            query.Campo_Add("DS_NIVEL");
            query.Campo_Add("ID_PROFESSOR");
            query.Campo_Add("DS_MSG");
            query.Campo_Add("DH_MSG");
            query.Campo_Add("NT_S");
            query.Campo_Add("NT_CC");
            query.Campo_Add("NT_V");
            query.Campo_Add("NT_TC");
            query.Campo_Add("NT_TT");

            DB.ParameterAdd("VW_MYTEXT_TEXTO_CORRIGIR.TP_ORIGEM", 1);
            query.filtroAdd("TP_ORIGEM", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            DB.ParameterAdd("VW_MYTEXT_TEXTO_CORRIGIR.FL_DIR", 0);
            query.filtroAdd("FL_DIR", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            DB.ParameterAdd("VW_MYTEXT_TEXTO_CORRIGIR.ID_ALUNO", id_aluno);
            query.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            DB.ParameterAdd("VW_MYTEXT_TEXTO_CORRIGIR.ID_MEMO_TEXTO", id_memo_texto);
            query.filtroAdd("ID_MEMO_TEXTO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            // Descending ID_SEQ puts the highest sequence in the first row.
            query.Ordenacao_Add("ID_SEQ", "desc");

            DataTable tbResultado = DB.ExecuteQuery(query);
            return tbResultado;
        }

        /// <summary>
        /// Unlike the student-and-text overload, this reads DS_TITULO, NM_ALUNO, NM_PROFESSOR,
        /// ID_SITUACAO and CODIGO_TURMA too, and filters only by ID_MSG.
        /// </summary>
        private DataTable _query_texto_messenger(long id_msg)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("VW_MYTEXT_TEXTO_CORRIGIR", "");

            query.Campo_Add("ID_MSG");
            query.Campo_Add("DS_ANEXO");
            query.Campo_Add("TP_ORIGEM");
            query.Campo_Add("FL_DIR");
            query.Campo_Add("ID_ALUNO");
            query.Campo_Add("ID_SEQ");
            query.Campo_Add("ID_MEMO_TEXTO");
            query.Campo_Add("DS_TITULO");
            query.Campo_Add("ID_NIVEL");
            query.Campo_Add("DS_NIVEL");
            query.Campo_Add("ID_PROFESSOR");
            query.Campo_Add("DS_MSG");
            query.Campo_Add("DH_MSG");
            query.Campo_Add("NM_ALUNO");
            query.Campo_Add("NM_PROFESSOR");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("CODIGO_TURMA");
            query.Campo_Add("NT_S");
            query.Campo_Add("NT_CC");
            query.Campo_Add("NT_V");
            query.Campo_Add("NT_TC");
            query.Campo_Add("NT_TT");

            DB.ParameterAdd("VW_MYTEXT_TEXTO_CORRIGIR.ID_MSG", id_msg);
            query.filtroAdd("ID_MSG", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            query.Ordenacao_Add("ID_SEQ", "desc");

            DataTable tbResultado = DB.ExecuteQuery(query);
            return tbResultado;
        }

        /// <summary>
        /// Reads the message thread from VW_MYTEXT_MENSAGENS for TP_ORIGEM 1, matching student,
        /// text and CODIGO_TURMA, with the same columns as the ID_MSG lookup.
        /// </summary>
        private DataTable _query_texto_messenger_listageral(long id_aluno, long id_memo_texto, long id_turma)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("VW_MYTEXT_MENSAGENS", "");
            query.Campo_Add("ID_MSG");
            query.Campo_Add("DS_ANEXO");
            query.Campo_Add("TP_ORIGEM");
            query.Campo_Add("FL_DIR");
            query.Campo_Add("ID_ALUNO");
            query.Campo_Add("ID_SEQ");
            query.Campo_Add("ID_MEMO_TEXTO");
            query.Campo_Add("DS_TITULO");
            query.Campo_Add("ID_NIVEL");
            query.Campo_Add("DS_NIVEL");
            query.Campo_Add("ID_PROFESSOR");
            query.Campo_Add("DS_MSG");
            query.Campo_Add("DH_MSG");
            query.Campo_Add("NM_ALUNO");
            query.Campo_Add("NM_PROFESSOR");
            query.Campo_Add("ID_SITUACAO");
            query.Campo_Add("CODIGO_TURMA");
            query.Campo_Add("NT_S");
            query.Campo_Add("NT_CC");
            query.Campo_Add("NT_V");
            query.Campo_Add("NT_TC");
            query.Campo_Add("NT_TT");

            DB.ParameterAdd("VW_MYTEXT_MENSAGENS.TP_ORIGEM", 1);
            query.filtroAdd("TP_ORIGEM", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            DB.ParameterAdd("VW_MYTEXT_MENSAGENS.ID_ALUNO", id_aluno);
            query.filtroAdd("ID_ALUNO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            DB.ParameterAdd("VW_MYTEXT_MENSAGENS.ID_MEMO_TEXTO", id_memo_texto);
            query.filtroAdd("ID_MEMO_TEXTO", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            // The id_turma argument is compared with the view's CODIGO_TURMA column.
            DB.ParameterAdd("VW_MYTEXT_MENSAGENS.CODIGO_TURMA", id_turma);
            query.filtroAdd("CODIGO_TURMA", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL, "", true);

            query.Ordenacao_Add("ID_SEQ", "desc");

            DataTable tbResultado = DB.ExecuteQuery(query);
            return tbResultado;
        }

        #endregion Métodos de Acesso...

        #region Métodos de Atualização...

        /// <summary>
        /// With ID_SITUACAO forced to 1 and isEnviar false, _update_mensagem takes the SALVAR_NOVO
        /// procedure.
        /// </summary>
        public long salvar_texto_corrigido(tb_mytext_mensagem texto)
        {
            texto.TP_ANEXO = 1;
            texto.ID_SITUACAO = 1;
            return _update_mensagem(texto, false);
        }

        /// <summary>
        /// Same fields as salvar_texto_corrigido, but isEnviar true selects the ENVIAR procedure,
        /// the only one that also receives ID_MSG.
        /// </summary>
        public long enviar_texto_corrigido(tb_mytext_mensagem texto)
        {
            texto.TP_ANEXO = 1;
            texto.ID_SITUACAO = 1;
            return _update_mensagem(texto, true);
        }

        /// <summary>
        /// ID_SITUACAO 3 is checked before isEnviar, so it selects NOVAMSG whatever the flag.
        /// Example: finalizar_texto_mensagem sets 3 and gets NOVAMSG; salvar_texto_corrigido sets 1
        /// with false and gets SALVAR_NOVO.
        /// </summary>
        private long _update_mensagem(tb_mytext_mensagem texto, bool isEnviar)
        {
            string procedure = "";

            // All three branches send the same passport, student, text, message, attachment,
            // teacher, situation and NT_ grade parameters.
            if (texto.ID_SITUACAO == 3)
            {
                procedure = "PCK_POR_MOBILE.MEMOCLASS_TEXT_NOVAMSG_PROFESSOR_V2";

                DB.ParameterClear();

                DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
                DB.ParameterAdd("P_ID_ALUNO", texto.ID_ALUNO);
                DB.ParameterAdd("P_ID_MEMO_TEXTO", texto.ID_MEMO_TEXTO);
                DB.ParameterAdd("P_DS_MSG", texto.DS_MSG);
                DB.ParameterAdd("P_TP_ANEXO ", texto.TP_ANEXO);
                DB.ParameterAdd("P_DS_ANEXO", texto.DS_ANEXO);
                DB.ParameterAdd("P_ID_PROFESSOR", texto.ID_PROFESSOR);
                DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);
                DB.ParameterAdd("P_NT_S", texto.NT_S);
                DB.ParameterAdd("P_NT_CC", texto.NT_CC);
                DB.ParameterAdd("P_NT_V", texto.NT_V);
                DB.ParameterAdd("P_NT_TC", texto.NT_TC);
                DB.ParameterAdd("P_NT_TT", texto.NT_TT);
            }
            else if (isEnviar == false)
            {
                procedure = "PCK_POR_MOBILE.MEMOCLASS_TEXT_CORRECAO_PROFESSOR_SALVAR_NOVO_V2";

                DB.ParameterClear();

                DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
                DB.ParameterAdd("P_ID_ALUNO", texto.ID_ALUNO);
                DB.ParameterAdd("P_ID_MEMO_TEXTO", texto.ID_MEMO_TEXTO);
                DB.ParameterAdd("P_DS_MSG", texto.DS_MSG);
                DB.ParameterAdd("P_TP_ANEXO ", texto.TP_ANEXO);
                DB.ParameterAdd("P_DS_ANEXO", texto.DS_ANEXO);
                DB.ParameterAdd("P_ID_PROFESSOR", texto.ID_PROFESSOR);
                DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);
                DB.ParameterAdd("P_NT_S", texto.NT_S);
                DB.ParameterAdd("P_NT_CC", texto.NT_CC);
                DB.ParameterAdd("P_NT_V", texto.NT_V);
                DB.ParameterAdd("P_NT_TC", texto.NT_TC);
                DB.ParameterAdd("P_NT_TT", texto.NT_TT);
            }
            else
            {
                // This branch alone adds P_ID_MSG, so the text must carry the ID_MSG of an
                // existing message.
                procedure = "PCK_POR_MOBILE.MEMOCLASS_TEXT_CORRECAO_PROFESSOR_ENVIAR_V2";

                DB.ParameterClear();
                DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
                DB.ParameterAdd("P_ID_MSG", texto.ID_MSG);
                DB.ParameterAdd("P_ID_ALUNO", texto.ID_ALUNO);
                DB.ParameterAdd("P_ID_MEMO_TEXTO", texto.ID_MEMO_TEXTO);
                DB.ParameterAdd("P_DS_MSG", texto.DS_MSG);
                DB.ParameterAdd("P_TP_ANEXO ", texto.TP_ANEXO);
                DB.ParameterAdd("P_DS_ANEXO", texto.DS_ANEXO);
                DB.ParameterAdd("P_ID_PROFESSOR", texto.ID_PROFESSOR);
                DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);
                DB.ParameterAdd("P_NT_S", texto.NT_S);
                DB.ParameterAdd("P_NT_CC", texto.NT_CC);
                DB.ParameterAdd("P_NT_V", texto.NT_V);
                DB.ParameterAdd("P_NT_TC", texto.NT_TC);
                DB.ParameterAdd("P_NT_TT", texto.NT_TT);
            }

            // The procedure name is set by exactly one branch above, so it is never empty here.
            return this.ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Drops any attachment but leaves ID_SITUACAO as the caller set it: 3 reaches NOVAMSG, and
        /// any other value reaches SALVAR_NOVO.
        /// </summary>
        public long enviar_mensagem(tb_mytext_mensagem texto)
        {
            texto.TP_ANEXO = 0;
            texto.DS_ANEXO = null;
            return _update_mensagem(texto, false);
        }

        /// <summary>
        /// Setting ID_SITUACAO to 3 makes _update_mensagem take the NOVAMSG branch, so the false
        /// flag has no effect here.
        /// </summary>
        public long finalizar_texto_mensagem(tb_mytext_mensagem texto)
        {
            texto.TP_ANEXO = 1;
            texto.ID_SITUACAO = 3;

            return _update_mensagem(texto, false);

        }

        #endregion Métodos de Atualização...
    }
}
