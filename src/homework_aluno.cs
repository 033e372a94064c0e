/*
 * Reads and changes homework data for classes and students, either by running stored procedures of
 * the PCK_POR_MEMOCLASS package or by querying homework views. Every call first clears and then
 * fills the parameter list of the DB object from BaseNegocio, so that list is state shared by all
 * methods of an instance. The procedure methods send the id_passaporte from the base class along
 * with their ids and return the long from ExecuteProcedure. The list methods fetch a DataTable,
 * map it with an entity CreateList and describe the whole result as one page. Grading reads
 * VW_HOMEWORK_ALUNO_TURMA and works out a percentage mark per row in memory, and the message
 * methods list and send homework messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ralvelin.com.conexao;
using fentera.entity;

namespace fentera.negocio
{
    public class homework_aluno : BaseNegocio, fentera.interfaces.ihomework_aluno
    {
        /// <summary>
        /// Runs HOMEWORK_LIBERAR_ALUNO for one student and one homework, both ids taken from the
        /// entity, with the passport id from the base class.
        /// </summary>
        public long liberar_aluno(tb_homework_aluno homework_aluno)
        {
            string procedure;
            procedure = "PCK_POR_MEMOCLASS.HOMEWORK_LIBERAR_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", homework_aluno.ID_ALUNO);
            DB.ParameterAdd("P_ID_MEMO_HOMEWORK", homework_aluno.ID_MEMO_HOMEWORK);
            return ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Runs MYTEXT_LIBERAR with a text id and passes the class code as P_ACCESS_TURMA, the same
        /// slot liberar_homework_turma fills with its class code.
        /// </summary>
        public long liberar_turma(Int64 id_memo_texto, Int64 codigo_turma)
        {
            string procedure;
            procedure = "PCK_POR_MEMOCLASS.MYTEXT_LIBERAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_MEMO_TEXTO", id_memo_texto);
            DB.ParameterAdd("P_ACCESS_TURMA", codigo_turma);
            return ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Lists one class's rows of VW_HOMEWORK_LIBERAR_TURMA as tb_homework, narrowed to titles
        /// holding descricao when it is not empty. The page holds the whole result: 5 rows give
        /// primeiro 1 and ultimo, quantidade and total 5, and no rows give four zeros.
        /// </summary>
        public WISELista<tb_homework> listar(Int64 codigo_turma, string descricao)
        {
            WISELista<tb_homework> ret = new WISELista<tb_homework>();
            DataTable dt = this._query_homework_aluno(codigo_turma, descricao);
            ret.list = tb_homework.CreateList(dt);

            ret.paginacao = new WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = ret.paginacao.ultimo = ret.paginacao.quantidade = ret.paginacao.total = 0;
            }

            return ret;
        }




        /// <summary>
        /// Passes an empty string because that is the value that makes _query_homework_aluno skip
        /// its title filter.
        /// </summary>
        public WISELista<tb_homework_turma> listar_liberacao(Int64 codigo_turma)
        {
            return this.listar_liberacao(codigo_turma, "");
        }

   

        /// <summary>
        /// Runs the same query as listar and maps the same columns, but builds tb_homework_turma
        /// entities instead of tb_homework.
        /// </summary>
        public WISELista<tb_homework_turma> listar_liberacao(Int64 codigo_turma, string filtroMyText)
        {
            WISELista<tb_homework_turma> ret = new WISELista<tb_homework_turma>();
            DataTable dt = this._query_homework_aluno(codigo_turma, filtroMyText);
            ret.list = tb_homework_turma.CreateList(dt);

            ret.paginacao = new WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = ret.paginacao.ultimo = ret.paginacao.quantidade = ret.paginacao.total = 0;
            }

            return ret;

        }



        /// <summary>
        /// The table from MEMOCLASS_RESUMO_ALUNO, run for one student and class, is handed straight
        /// to tb_memoclass_aluno_resumo.Create.
        /// </summary>
        public tb_memoclass_aluno_resumo buscar_resumo_aluno(Int64 ID_ALUNO, Int64 ID_TURMA)
        {
            return tb_memoclass_aluno_resumo.Create(this._query_memoclass_resumo(ID_ALUNO, ID_TURMA));    
        }

        private DataTable _query_memoclass_resumo(Int64 ID_ALUNO, Int64 ID_TURMA)
        {
            string procedure;

            procedure = "PCK_POR_MEMOCLASS.MEMOCLASS_RESUMO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", ID_ALUNO);
            DB.ParameterAdd("P_ID_TURMA", ID_TURMA);

            return ExecuteProcedureDT(procedure);
        }

        /// <summary>
        /// Selects five columns of VW_HOMEWORK_LIBERAR_TURMA for one class code and sorts them by
        /// title ascending. Each filter is written twice, as a DB parameter keyed view.column and
        /// as a filtroAdd condition on the dbquery, and the optional title filter follows the same
        /// pair.
        /// </summary>
        private DataTable _query_homework_aluno(Int64 codigoTurma , string descricao)
        {

            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("VW_HOMEWORK_LIBERAR_TURMA", "");
            db.Campo_Add("ID_MEMO_HOMEWORK");
            db.Campo_Add("DS_TITULO");
            db.Campo_Add("ID_NIVEL");
            db.Campo_Add("DS_NIVEL");
            db.Campo_Add("FL_LIBERADO");

            DB.ParameterAdd("VW_HOMEWORK_LIBERAR_TURMA.CODIGO", codigoTurma);
            db.filtroAdd("CODIGO", dbquery.tipoFiltro.Igual, codigoTurma.ToString(), true);

            // Only an empty string skips the title filter; null is not equal to "" and goes on to
            // both ParameterAdd and filtroAdd. The filter uses Contem, so any title holding
            // descricao matches.
            if (descricao != "")
            {
                DB.ParameterAdd("VW_HOMEWORK_LIBERAR_TURMA.DS_TITULO", descricao);
                db.filtroAdd("DS_TITULO", dbquery.tipoFiltro.Contem, descricao, true);
            }

            db.Ordenacao_Add("DS_TITULO", "asc");

            return DB.ExecuteQuery(db);

        }






        /// <summary>
        /// obtem lista
        /// </summary>
        public WISELista<tb_homework> listar_aluno(Int64 codigo_turma)
        {
            // Same as listar with an empty title: every row of the class, no title filter, mapped
            // as tb_homework, with the same one-page paging.
            WISELista<tb_homework> ret = new WISELista<tb_homework>();
            DataTable dt = this._query_homework_aluno(codigo_turma, "");
            ret.list = tb_homework.CreateList(dt);

            ret.paginacao = new WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = ret.paginacao.ultimo = ret.paginacao.quantidade = ret.paginacao.total = 0;
            }

            return ret;

        }

        /// <summary>
        /// Runs HOMEWORK_LIBERAR for one homework and a whole class, the class code going in as
        /// P_ACCESS_TURMA.
        /// </summary>
        public long liberar_homework_turma(Int64 id_memo_homework, Int64 codigo_turma)
        {
            string procedure;
            procedure = "PCK_POR_MEMOCLASS.HOMEWORK_LIBERAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_MEMO_HOMEWORK", id_memo_homework);
            DB.ParameterAdd("P_ACCESS_TURMA", codigo_turma);
            return ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Sends the same procedure and the same three parameters as liberar_aluno, so both methods
        /// do the same for the same entity.
        /// </summary>
        public long liberar_homework_aluno(tb_homework_aluno  homework_aluno)
        {
            string procedure;
            procedure = "PCK_POR_MEMOCLASS.HOMEWORK_LIBERAR_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", homework_aluno.ID_ALUNO);
            DB.ParameterAdd("P_ID_MEMO_HOMEWORK", homework_aluno.ID_MEMO_HOMEWORK);
            return ExecuteProcedure(procedure);
        }




        /// <summary>
        /// Lists the exercise rows of one package as tb_homework_pacote_exercicio, paged as one
        /// page like listar; a package with no rows gives an empty list and four zeros.
        /// </summary>
        public WISELista<tb_homework_pacote_exercicio> listar_exercicio_pacote(Int64 id_pacote)
        {
            WISELista<tb_homework_pacote_exercicio> ret = new WISELista<tb_homework_pacote_exercicio>();
            DataTable dt = this._query_homework_exercicio_pacote(id_pacote);
            ret.list = tb_homework_pacote_exercicio.CreateList(dt);

            ret.paginacao = new WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = ret.paginacao.ultimo = ret.paginacao.quantidade = ret.paginacao.total = 0;
            }

            return ret;

        }

        /// <summary>
        /// Reads ID_PACOTE and ID_EXERCICIO with an equality filter on the package, paired with a
        /// DB parameter as in _query_homework_aluno. No sort order is set, so rows come in the
        /// order the database returns them.
        /// </summary>
        private DataTable _query_homework_exercicio_pacote(Int64 id_pacote)
        {

            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("TB_PACOTE_EXERCICIO_ITENS", "");
            db.Campo_Add("ID_PACOTE");
            db.Campo_Add("ID_EXERCICIO");
            DB.ParameterAdd("TB_PACOTE_EXERCICIO_ITENS.ID_PACOTE", id_pacote);
            db.filtroAdd("ID_PACOTE", dbquery.tipoFiltro.Igual, id_pacote.ToString(), true);            
            return DB.ExecuteQuery(db);

        }

        /// <summary>
        /// The package id goes into the P_ID_MEMO_HOMEWORK slot, which liberar_aluno fills with a
        /// homework id, next to the exercise and student ids.
        /// </summary>
        public long liberar_homework_aluno_exercicio(Int64 id_pacote, Int64 id_exercicio, Int64 id_aluno)
        {
            string procedure;
            procedure = "PCK_POR_MEMOCLASS.HOMEWORK_LIBERAR_ALUNO_EXERCICIO";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", id_aluno);
            DB.ParameterAdd("P_ID_MEMO_HOMEWORK", id_pacote);
            DB.ParameterAdd("P_ID_EXERCICIO ", id_exercicio);
            return ExecuteProcedure(procedure);
        }


        /// <summary>
        /// The public method takes the student first while the query takes the homework first, so
        /// the order is swapped here. A homework id of 0 or less drops the package filter, and the
        /// table may then hold several packages.
        /// </summary>
        public tb_homework_aluno obtem_homework_corrigir(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma)
        {
            return tb_homework_aluno.Create(this._query_homework_corrigir_aluno(id_memo_homework, id_aluno, id_turma));
        }

        public Int64? obtem_homework_nota_corrigir(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma)
        {
            // Reads only the first row; with no matching row there is no mark (null), and with
            // several rows the rest are ignored.
            DataTable dt = this._query_homework_corrigir_nota_aluno(id_memo_homework, id_aluno, id_turma);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            return fentera.comum.FormataDados.getDBInt64(dt.Rows[0], "Media"); 
        }




        /// <summary>
        /// Builds SQL text from the Int64 arguments formatted with ToString. DISTINCT over the
        /// seven columns folds repeated view rows into one per combination of package, teacher and
        /// level, and rows without NR_GOALS_OK are left out, so only packages with a goal count
        /// appear.
        /// </summary>
        private DataTable _query_homework_corrigir_aluno(Int64 id_memo_homework, Int64 id_aluno, Int64 id_turma)
        {
            
            string q = "SELECT DISTINCT [ID_TURMA],[ID_PROFESSOR],[DS_NIVEL],[NIVEL],[ID_PACOTE],[DS_PACOTE],[ID_ALUNO] FROM [dbo].[VW_HOMEWORK_ALUNO_TURMA] ";

            q += " where ID_TURMA = " + id_turma.ToString();

            q += " and ID_ALUNO = " + id_aluno.ToString();
            q += " and NOT NR_GOALS_OK IS NULL";
 

            // Zero or a negative id means all packages of the student in the class; the
            // two-argument overload passes 0 for this.
            if (id_memo_homework > 0)
            {
                q += " and ID_PACOTE = " + id_memo_homework.ToString();
            }


            return DB.ExecuteQuery(q);
        }

        /// <summary>
        /// Unlike the query above, the package filter is always applied, even for 0, and both goal
        /// columns must be non-null.
        /// </summary>
        private DataTable _query_homework_corrigir_nota_aluno(Int64 id_memo_homework, Int64 id_aluno, Int64 id_turma)
        {

            string q = "SELECT NR_GOALS_OK, NR_GOALS_TOT";
            // The constant 0 column named Media gives each row a Media field, which the loop below
            // sets to the computed mark.
            q += ", 0 Media ";
            q += " FROM [dbo].[VW_HOMEWORK_ALUNO_TURMA] ";

            q += " where ID_TURMA = " + id_turma.ToString();

            q += " and ID_ALUNO = " + id_aluno.ToString();
            q += " and NOT NR_GOALS_OK IS NULL";
            q += " and NOT NR_GOALS_TOT IS NULL";
            q += " and ID_PACOTE = " + id_memo_homework.ToString();

            DataTable result = DB.ExecuteQuery(q);
            foreach (DataRow r in result.Rows)
            {
                // The query already drops rows with null NR_GOALS_OK, so this branch takes a
                // package whose goal total is 0.
                if (r["NR_GOALS_OK"] == DBNull.Value || Convert.ToInt64(r["NR_GOALS_TOT"]) == 0)
                {
                    r["Media"] = 0;
                }
                else
                {
                    // Integer percent of goals reached, rounded half to even by Math.Round: 7 of 9
                    // gives 77.78, stored as 78; 1 of 8 gives 12.5, stored as 12. The filter on
                    // NR_GOALS_TOT keeps nulls out.
                    r["Media"] = (long)Math.Round( (Convert.ToDouble(r["NR_GOALS_OK"]) * 100 / Convert.ToInt64(r["NR_GOALS_TOT"])),0);
                }

                
            }
            return result;

        }



        /// <summary>
        /// Used by the correction list: 0 as the homework id turns the package filter off, so all
        /// graded packages of the student in the class come back.
        /// </summary>
        private DataTable _query_homework_corrigir_aluno(Int64 id_aluno, Int64 id_turma)
        {
            return _query_homework_corrigir_aluno(0, id_aluno, id_turma);
        }



        /// <summary>
        /// Lists the graded packages of one student in one class as tb_homework. The title filter
        /// runs in memory after the query, so the paging counts only the rows that remain.
        /// </summary>
        public WISELista<tb_homework> listar_homework_correcao(Int64 id_aluno, Int64 id_turma, string titulo)
        {
            WISELista<tb_homework> ret = new WISELista<tb_homework>();
            DataTable dt = this._query_homework_corrigir_aluno(id_aluno, id_turma);
            // A title keeps the packages whose title holds it, whatever the case.
            if (!string.IsNullOrEmpty(titulo))
            {
                // dt.Select() returns the rows as an array, so rows can be removed from dt.Rows
                // while this loop walks the array; removing them inside a foreach over dt.Rows
                // itself would throw.
                foreach (DataRow r in dt.Select())
                {
                    if (r["DS_PACOTE"].ToString().IndexOf(titulo, StringComparison.OrdinalIgnoreCase) < 0) dt.Rows.Remove(r);
                }
            }
            ret.list = tb_homework.CreateList(dt);

            ret.paginacao = new WISEPaginacao();

            if (dt.Rows.Count > 0)
            {
                ret.paginacao.primeiro = 1;
                ret.paginacao.ultimo = dt.Rows.Count;
                ret.paginacao.quantidade = ret.paginacao.ultimo;
                ret.paginacao.total = ret.paginacao.ultimo;
            }
            else
            {
                ret.paginacao.primeiro = ret.paginacao.ultimo = ret.paginacao.quantidade = ret.paginacao.total = 0;
            }

            return ret;

        }

        // obtem homework com history --------------------------------------
        public List<tb_homework_mensagem> obtem_lista_mensagens_homework(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma)
        {

            // Returns a plain List with no paging, and id_memo_homework is matched against
            // ID_PACOTE of the view.
            return tb_homework_mensagem.CreateList(this._query_homework_messenger_listageral(id_aluno, id_memo_homework, id_turma));

        }


        /// <summary>
        /// Reads VW_HOMEWORK_MENSAGENS for one student, package and class code, with TP_ORIGEM
        /// fixed at 2, highest ID_SEQ first. Here the filtroAdd values are empty strings, and the
        /// actual values go only as DB parameters keyed view.column.
        /// </summary>
        private DataTable _query_homework_messenger_listageral(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma)
        {

            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("VW_HOMEWORK_MENSAGENS", "");
            db.Campo_Add("ID_MSG");
            db.Campo_Add("DS_ANEXO");
            db.Campo_Add("TP_ORIGEM");
            db.Campo_Add("FL_DIR");
            db.Campo_Add("ID_ALUNO");
            db.Campo_Add("ID_SEQ");
            db.Campo_Add("ID_PACOTE");
            db.Campo_Add("ID_NIVEL");
            db.Campo_Add("DS_NIVEL");
            db.Campo_Add("ID_PROFESSOR");
            db.Campo_Add("DS_MSG");
            db.Campo_Add("DH_MSG");
            db.Campo_Add("NM_ALUNO");
            db.Campo_Add("NM_PROFESSOR");
            db.Campo_Add("CODIGO_TURMA");

            DB.ParameterAdd("VW_HOMEWORK_MENSAGENS.TP_ORIGEM", 2);
            db.filtroAdd("TP_ORIGEM", dbquery.tipoFiltro.Igual, "", true);

            DB.ParameterAdd("VW_HOMEWORK_MENSAGENS.ID_ALUNO", id_aluno);
            db.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.Igual, "", true);

            DB.ParameterAdd("VW_HOMEWORK_MENSAGENS.ID_PACOTE", id_memo_homework);
            db.filtroAdd("ID_PACOTE", dbquery.tipoFiltro.Igual, "", true);

            DB.ParameterAdd("VW_HOMEWORK_MENSAGENS.CODIGO_TURMA", id_turma);
            db.filtroAdd("CODIGO_TURMA", dbquery.tipoFiltro.Igual, "", true);

            db.Ordenacao_Add("ID_SEQ", "desc");

            return DB.ExecuteQuery(db);

        }


        /// <summary>
        /// Sets the attachment fields on the caller's own object before saving, so after the call
        /// the entity passed in holds TP_ANEXO 0 and DS_ANEXO null, and the message is sent without
        /// an attachment.
        /// </summary>
        public Int64 enviar_mensagem(tb_homework_mensagem homework)
        {
            homework.TP_ANEXO = 0;
            homework.DS_ANEXO = null;
            return _update_mensagem_homework(homework, false);
        }



        /// <summary>
        /// Runs MEMOCLASS_HOMEWORK_NOVAMSG_PROFESSOR of PCK_POR_MOBILE with the passport, student,
        /// homework, text, attachment, teacher and status taken from the record, and returns the
        /// long from ExecuteProcedure.
        /// </summary>
        private Int64 _update_mensagem_homework(tb_homework_mensagem recording, bool isEnviar)
        {

            string procedure;

            procedure = "PCK_POR_MOBILE.MEMOCLASS_HOMEWORK_NOVAMSG_PROFESSOR";


            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", recording.ID_ALUNO);
            DB.ParameterAdd("ID_MEMO_HOMEWORK", recording.ID_MEMO_HOMEWORK);
            DB.ParameterAdd("P_DS_MSG", recording.DS_MSG);
            DB.ParameterAdd("P_TP_ANEXO ", recording.TP_ANEXO);
            DB.ParameterAdd("P_DS_ANEXO", recording.DS_ANEXO);
            DB.ParameterAdd("P_ID_PROFESSOR", recording.ID_PROFESSOR);
            DB.ParameterAdd("P_ID_SITUACAO", recording.ID_SITUACAO);

            return ExecuteProcedure(procedure);
        }











    }
}
