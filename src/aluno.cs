/*
 * Student business logic that builds option lists for forms and reads and writes student records.
 * Read paths either run literal SQL or assemble a dbquery with its table, fields, filters,
 * ordering and paging, whose parameter values go into the shared DB parameter set; that is why
 * each such method calls DB.ParameterClear before adding its own values. listar runs _query_aluno
 * and derives paging counters from the rows it returns, and salvar picks insert or update
 * depending on whether ID_ALUNO is null. Login, registration, saving and language updates call
 * PCK_POR_MOBILE procedures, and all of them except update_lingua also pass id_passaporte from the
 * base class.
 */
using ralvelin.com.notificacao;
using ralvelin.com.conexao;
using ralvelin.com.bancodedados;

using System;
using System.Collections.Generic;
using System.Data;

using fentera.entity;


namespace fentera.negocio
{
    public class aluno : BaseNegocio, fentera.interfaces.ialuno
    {
        /// <summary>
        /// Options come from TB_ALUNO_SIT, built from its ID_SITUACAO and DS_SITUACAO columns and
        /// ordered by description.
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            return SelectValue.CreateList(_query_situacao(), "ID_SITUACAO", "DS_SITUACAO");
        }

        /// <summary>
        /// The values are fixed: "1" for a new enrollment and "0" for a re-enrollment. They line up
        /// with the FL_TIPOMATRICULA filter in _query_aluno, where 99 means no filter at all.
        /// </summary>
        public WISESelect selectlistTipoMatricula()
        {
            WISESelect select = new WISESelect();


            select.Add(new SelectValue { text = "Nova", value = "1" });
            select.Add(new SelectValue { text = "Rematrícula", value = "0" });

            return select;
        }

        /// <summary>
        /// This reads TB_ACCESS_TURMAS through _query_curso, while selectlistTurma reads TB_CURSO
        /// through _query_turma.
        /// </summary>
        public WISESelect selectlistCurso()
        {
            return SelectValue.CreateList(_query_curso(), "CODIGO", "DESCRICAO");
        }

        public WISESelect selectlistTurma()
        {
            return SelectValue.CreateList(_query_turma(), "ID_CURSO", "DS_TURMA");
        }

        /// <summary>
        /// Lists the classes of one level, sorted by description; nivelId is written into the SQL
        /// text as its decimal digits.
        /// </summary>
        public WISESelect turmaListNivalwise(int nivelId)
        {
            return SelectValue.CreateList(DB.ExecuteQuery("select DESCRICAO,  CODIGO from TB_ACCESS_TURMAS where NIVEL= " + nivelId + " order by DESCRICAO"), "CODIGO", "DESCRICAO");
        }

        /// <summary>
        /// tipo picks the list. NIVEL and the default TURMA branch build composite keys. For
        /// example, language 2, level 5 gives "2_5", and that level's class 17 gives "2_5_17".
        /// NIVEL2 and TURMA2 return the bare CODIGO. Any other value of tipo, including null, falls
        /// through to the TURMA branch.
        /// </summary>
        public WISESelect selectlistAccess(string tipo)
        {
            if (tipo == "IDIOMA")
            {
                return SelectValue.CreateList(DB.ExecuteQuery("select IDIOMA, CODIGO from TB_ACCESS_IDIOMAS order by IDIOMA"), "CODIGO", "IDIOMA");
            }
            else if (tipo == "NIVEL")
            {
                return SelectValue.CreateList(DB.ExecuteQuery("select NIVEL, CONVERT(VARCHAR,IDIOMA) + '_' + CONVERT(VARCHAR,CODIGO) AS CODIGO from TB_ACCESS_NIVEIS order by NIVEL"), "CODIGO", "NIVEL");
            }
            else if (tipo == "NIVEL2")
            {
                return SelectValue.CreateList(DB.ExecuteQuery("select NIVEL, CODIGO from TB_ACCESS_NIVEIS order by NIVEL"), "CODIGO", "NIVEL");
            }
            else if (tipo == "TURMA2")
            {
                return SelectValue.CreateList(DB.ExecuteQuery("select T.DESCRICAO, T.CODIGO from TB_ACCESS_TURMAS T inner join TB_ACCESS_NIVEIS N ON T.NIVEL=N.CODIGO order by DESCRICAO"), "CODIGO", "DESCRICAO");
            } 
            else // TURMA
            {
                return SelectValue.CreateList(DB.ExecuteQuery("select T.DESCRICAO, CONVERT(VARCHAR,N.IDIOMA) + '_' + CONVERT(VARCHAR,N.CODIGO) + '_' + CONVERT(VARCHAR,T.CODIGO) AS CODIGO from TB_ACCESS_TURMAS T inner join TB_ACCESS_NIVEIS N ON T.NIVEL=N.CODIGO order by DESCRICAO"), "CODIGO", "DESCRICAO");
            }
            
        }

        /// <summary>
        /// Each value is a "column direction" pair. _ordenacao_valida accepts only these exact
        /// strings, and _query_aluno splits them on the single space.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect select = new WISESelect();


            select.Add(new SelectValue { text = "Nome (asc)", value = "DS_NOME asc" });
            select.Add(new SelectValue { text = "Nome (desc)", value = "DS_NOME desc" });
            select.Add(new SelectValue { text = "PEC (asc)", value = "PEC asc" });
            select.Add(new SelectValue { text = "PEC (desc)", value = "PEC desc" });
            select.Add(new SelectValue { text = "Curso (asc)", value = "DESCRICAO_NIVEL asc" });
            select.Add(new SelectValue { text = "Curso (desc)", value = "DESCRICAO_NIVEL desc" });
            select.Add(new SelectValue { text = "Turma (asc)", value = "DESCRICAO_TURMA asc" });
            select.Add(new SelectValue { text = "Turma (desc)", value = "DESCRICAO_TURMA desc" });

            return select;
        }

        /// <summary>
        /// Passes a tb_aluno with only ID_ALUNO set as the filter, with no paging or filter object,
        /// so the result is ordered by name.
        /// </summary>
        public tb_aluno listar(long ID)
        {
            return tb_aluno.Create(_query_aluno(null, null, new tb_aluno { ID_ALUNO = ID }));
        }

        /// <summary>
        /// With pag, the counters are read from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL columns
        /// of the first row. Without pag, they describe the whole result: 37 rows give primeiro 1,
        /// ultimo 37 and quantidade and total 37. listOrdenacao is set only when there are rows,
        /// and an empty result sets every counter to 0.
        /// </summary>
        public WISELista<tb_aluno> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_aluno aluno = null)
        {
            WISELista<tb_aluno> lista = new WISELista<tb_aluno>();
            DataTable dt = _query_aluno(pag, filtro, aluno);
            lista.list = tb_aluno.CreateList(dt);
            lista.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    lista.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    lista.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    lista.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    lista.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    lista.paginacao.primeiro = 1;
                    lista.paginacao.ultimo = dt.Rows.Count;
                    lista.paginacao.quantidade = lista.paginacao.ultimo;
                    lista.paginacao.total = lista.paginacao.ultimo;
                }
                lista.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                lista.paginacao.quantidade = lista.paginacao.total = lista.paginacao.ultimo = lista.paginacao.primeiro = 0;
            }

            return lista;
        }

        /// <summary>
        /// Turns the student's notification rows into codes. Each new notification adds
        /// "N&lt;id&gt;", and each row with a message adds "N&lt;id&gt;_S&lt;msg&gt;" when
        /// FL_USUARIO is 1 and "N&lt;id&gt;_R&lt;msg&gt;" otherwise. For example, rows (5, no
        /// message), (5, 8, user 1) and (5, 9, user 0) give "N5", "N5_S8", "N5_R9".
        /// </summary>
        public List<string> getUpdates(long ID_ALUNO)
        {
            List<string> lista = new List<string>();

            List<tb_notifica_aluno> ln = tb_notifica_aluno.CreateList(_query_notifica_aluno(ID_ALUNO));

            // The header is emitted only when the ID changes, so this depends on
            // _query_notifica_aluno sorting rows by notification. Unsorted rows would repeat "N"
            // entries.
            long ID_NOTIFICACAO = 0;
            foreach(tb_notifica_aluno notifica in ln)
            {

                if (ID_NOTIFICACAO != notifica.ID_NOTIFICACAO.Value)
                {
                    lista.Add("N" + notifica.ID_NOTIFICACAO);
                    ID_NOTIFICACAO = notifica.ID_NOTIFICACAO.Value;
                }

                if (notifica.ID_MENSAGEM != null)
                {
                    string tipo = (notifica.FL_USUARIO == 1) ? "_S" : "_R";
                    lista.Add("N" + notifica.ID_NOTIFICACAO + tipo + notifica.ID_MENSAGEM);
                }
            }
            return lista;
        }

        /// <summary>
        /// Login runs through procedure ALUNO_LOGIN3 with the user, the device and a reference
        /// date.
        /// </summary>
        public tb_aluno login(long ID_USUARIO, long ID_DISPOSITIVO, DateTime DT_REF)
        {
            return tb_aluno.Create(_login(ID_USUARIO, ID_DISPOSITIVO, DT_REF));
        }

        public List<tb_turma> listarTurmas(long ID_ALUNO)
        {
            return tb_turma.CreateList(_query_turmas(ID_ALUNO));
        }

        /// <summary>
        /// This variant calls ALUNO_REGISTER_ALUNO3 and sends no language. register calls
        /// ALUNO_REGISTER_ALUNO with P_LINGUA added.
        /// </summary>
        public tb_aluno register_aluno(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO)
        {
            return tb_aluno.Create(_register_aluno(GCM, GCM_SENHA, EMAIL, DS_SENHA, ID_DISPOSITIVO));
        }

        public tb_aluno register(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO, String LINGUA)
        {
            return tb_aluno.Create(_aluno_register(GCM, GCM_SENHA, EMAIL, DS_SENHA, ID_DISPOSITIVO, LINGUA));
        }

        /// <summary>
        /// A null ID_ALUNO routes to ALUNO_SALVAR_NOVO; any ID routes to ALUNO_SALVAR. The
        /// procedure's result is returned.
        /// </summary>
        public long salvar(tb_aluno aluno)
        {
            if(aluno.ID_ALUNO == null)
                return _insert(aluno);
            else
                return _update(aluno);
        }

        /// <summary>
        /// Filters are added only when aluno is given. In that case the ID_ALUNO equality filter is
        /// always added, and each other filter only when its field holds a usable value. Each
        /// ParameterAdd name matches the VW_ALUNO field that the following filtroAdd refers to.
        /// </summary>
        private DataTable _query_aluno(WISEPaginacao pag, WISEFiltro filtro, tb_aluno aluno = null)
        {
            DB.ParameterClear();

            dbquery q = new dbquery();
            q.TabelaAdd("VW_ALUNO");

            q.Campo_Add("ID_ALUNO");
            q.Campo_Add("DS_NOME");
            q.Campo_Add("CD_MATRICULA");
            q.Campo_Add("CD_CPF");
            q.Campo_Add("DS_EMAIL");
            q.Campo_Add("ID_USUARIO");
            q.Campo_Add("FL_ATIVO");
            q.Campo_Add("ID_SITUACAO");
            q.Campo_Add("DH_INCL");
            q.Campo_Add("ID_USU_INCL");
            q.Campo_Add("DH_ALT");
            q.Campo_Add("ID_USU_ALT");
            q.Campo_Add("DS_SITUACAO");
            q.Campo_Add("ACCESS_TURMA");
            q.Campo_Add("FL_ATIVO_TURMA");
            q.Campo_Add("FL_TIPOMATRICULA");
            q.Campo_Add("DESCRICAO_TURMA");
            q.Campo_Add("PEC");
            q.Campo_Add("ID_PROFESSOR");
            q.Campo_Add("NIVEL");
            q.Campo_Add("IDIOMA");
            q.Campo_Add("DESCRICAO_IDIOMA");
            q.Campo_Add("DESCRICAO_NIVEL");

            if (aluno != null)
            {
                DB.ParameterAdd("VW_ALUNO.ID_ALUNO", aluno.ID_ALUNO);
                q.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.IGUAL);

                if (!string.IsNullOrWhiteSpace(aluno.DS_NOME))
                {
                    DB.ParameterAdd("VW_ALUNO.DS_NOME", aluno.DS_NOME);
                    q.filtroAdd("DS_NOME", dbquery.tipoFiltro.LIKE);
                }
                // CD_MATRICULA may hold several codes separated by ';'. Blank tokens are dropped,
                // single quotes are doubled, and the rest become an IN list. For example,
                // "A1;;O'B" becomes 'A1','O''B'. Tokens are not trimmed, so "A1; B2" keeps the
                // leading space in ' B2'.
                if (!string.IsNullOrWhiteSpace(aluno.CD_MATRICULA))
                {
                    string lista = "";
                    string[] tokens = aluno.CD_MATRICULA.Split(';');

                    foreach (string tok in tokens)
                    {
                        if (!string.IsNullOrWhiteSpace(tok))
                        {
                            if (lista.Length > 0) lista += ",";
                            lista += "'" + tok.Replace("'", "''") + "'";
                        }                      
                    }

                    // If every token was blank, no enrollment filter is added.
                    if (!string.IsNullOrWhiteSpace(lista))
                    { 
                        q.filtroAdd("CD_MATRICULA", dbquery.tipoFiltro.CUSTOM, "VW_ALUNO.CD_MATRICULA in (" + lista + ")");
                    }
                }
                // A class of 0 or less means no class filter.
                if (aluno.ACCESS_TURMA != null && aluno.ACCESS_TURMA > 0)
                {
                    DB.ParameterAdd("VW_ALUNO.ACCESS_TURMA", aluno.ACCESS_TURMA);
                    q.filtroAdd("ACCESS_TURMA", dbquery.tipoFiltro.IGUAL);
                }
                if (!string.IsNullOrWhiteSpace(aluno.DESCRICAO_TURMA))
                {
                    DB.ParameterAdd("VW_ALUNO.DESCRICAO_TURMA", aluno.DESCRICAO_TURMA);
                    q.filtroAdd("DESCRICAO_TURMA", dbquery.tipoFiltro.LIKE);
                }
                // Situation 1 and situation 3 test whether ID_USUARIO is set rather than comparing
                // ID_SITUACAO. Any other positive value compares it for equality, and 0 or a
                // negative value adds no filter.
                if (aluno.ID_SITUACAO != null)
                {
                    if (aluno.ID_SITUACAO == 1)
                    {
                        q.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.NULO, "ID_USUARIO IS NOT NULL"); // todos ativos
                    }
                    else if (aluno.ID_SITUACAO == 3)
                    {
                        q.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.NULO, "ID_USUARIO IS NULL"); // todos inativos
                    }
                    else if (aluno.ID_SITUACAO > 0)
                    {
                        DB.ParameterAdd("VW_ALUNO.ID_SITUACAO", aluno.ID_SITUACAO);
                        q.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro.IGUAL);
                    }
                }
                // 99 stands for any enrollment type, so it adds no filter.
                if (aluno.FL_TIPOMATRICULA != null && aluno.FL_TIPOMATRICULA != 99)
                {
                    DB.ParameterAdd("VW_ALUNO.FL_TIPOMATRICULA", aluno.FL_TIPOMATRICULA);
                    q.filtroAdd("FL_TIPOMATRICULA", dbquery.tipoFiltro.IGUAL);
                }

                // Birthdays are compared as a number equal to month times 100 plus day. From 15
                // March to 10 April the bounds are 315 and 410, so a birthday on 2 April (402)
                // matches. The filter is triggered by dia1, and mes1, dia2 and mes2 are used with
                // it.
                if (aluno.dia1 != null)
                {
                    q.filtroAdd("DATANASCIMENTO", dbquery.tipoFiltro.CUSTOM,
                        "(DAY(DATANASCIMENTO)+MONTH(DATANASCIMENTO)*100>=" + (aluno.dia1 + aluno.mes1 * 100) +
                    " AND DAY(DATANASCIMENTO)+MONTH(DATANASCIMENTO)*100<=" + (aluno.dia2 + aluno.mes2 * 100) + ")");
                }

            }

            // A requested ordering is used only if it exactly matches an entry of
            // selectlistOrdenacao. It is then split into column and direction. Otherwise the
            // results are ordered by name ascending.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao))
            {
                string[] arrOrd = filtro.ordenacao.Split(' ');
                q.Ordenacao_Add(arrOrd[0], arrOrd[1]);
            }
            else
            {
                q.Ordenacao_Add("VW_ALUNO.DS_NOME", "asc");
            }

            // A negative start is reset to 1, and 0 is kept. The window ends 100 rows after the
            // start, so start 201 gives 201 to 301. The reset changes the caller's pag object.
            if (pag != null)
            {
                q.paginacao = true;
                if (pag.primeiro < 0) pag.primeiro = 1;
                q.paginacaoini = pag.primeiro;
                q.paginacaofim = pag.primeiro + 100;
            }

            return DB.ExecuteQuery(q);
        }

        /// <summary>
        /// Builds a fresh option list on each call and compares it with an exact, case-sensitive
        /// string match.
        /// </summary>
        private bool _ordenacao_valida(string ordenacao)
        {
            foreach (SelectValue item in selectlistOrdenacao())
            {
                if (item.value == ordenacao) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the student's classes with STATUS 'N'. The level, language and student count
        /// columns are constants, 0 or empty text, so the rows carry the columns that
        /// tb_turma.CreateList reads.
        /// </summary>
        private DataTable _query_turmas(long ID_ALUNO)
        {           
            string query = "select TB_ACCESS_TURMAS.CODIGO,TB_ACCESS_TURMAS.DESCRICAO,0 NIVEL_CODIGO, '' NIVEL_DESCRICAO,0 IDIOMA_CODIGO,'' IDIOMA_DESCRICAO,TB_ACCESS_TURMAS.STATUS,TB_ACCESS_TURMAS.PEC,0 QT_ALUNOS,TB_ACCESS_TURMAS.ID_PROFESSOR \r\n" +
                            "from TB_ALUNO_TURMA join TB_ACCESS_TURMAS on (TB_ALUNO_TURMA.ACCESS_TURMA=TB_ACCESS_TURMAS.CODIGO)\r\n" +
                            "where TB_ACCESS_TURMAS.STATUS = 'N' AND ID_ALUNO = " + ID_ALUNO;
            return DB.ExecuteQuery(query);
        }

        private DataTable _query_situacao()
        {
            DB.ParameterClear();

            dbquery q = new dbquery();
            q.TabelaAdd("TB_ALUNO_SIT");

            q.Campo_Add("ID_SITUACAO");
            q.Campo_Add("DS_SITUACAO");

            q.Ordenacao_Add("DS_SITUACAO", "asc");

            return DB.ExecuteQuery(q);
        }

        private DataTable _query_turma()
        {
            DB.ParameterClear();

            dbquery q = new dbquery();
            q.TabelaAdd("TB_CURSO");

            q.Campo_Add("ID_CURSO");
            q.Campo_Add("DS_TURMA");

            q.Ordenacao_Add("DS_TURMA", "asc");

            return DB.ExecuteQuery(q);
        }

        private DataTable _query_curso()
        {
            DB.ParameterClear();

            dbquery q = new dbquery();
            q.TabelaAdd("TB_ACCESS_TURMAS");

            q.Campo_Add("CODIGO");
            q.Campo_Add("DESCRICAO");

            q.Ordenacao_Add("DESCRICAO", "asc");

            return DB.ExecuteQuery(q);
        }

        /// <summary>
        /// Ordering by notification and then by message is what getUpdates relies on to group
        /// messages under their notification.
        /// </summary>
        private DataTable _query_notifica_aluno(long ID_ALUNO)
        {
            DB.ParameterClear();

            dbquery q = new dbquery();
            q.TabelaAdd("VW_NOTIFICA_ALUNO");

            q.Campo_Add("ID_ALUNO");
            q.Campo_Add("ID_NOTIFICACAO");
            q.Campo_Add("ID_MENSAGEM");
            q.Campo_Add("FL_USUARIO");

            DB.ParameterAdd("VW_NOTIFICA_ALUNO.ID_ALUNO", ID_ALUNO);
            q.filtroAdd("ID_ALUNO", dbquery.tipoFiltro.IGUAL);
            q.Ordenacao_Add("ID_NOTIFICACAO", "asc");
            q.Ordenacao_Add("ID_MENSAGEM", "asc");

            return DB.ExecuteQuery(q);
        }

        /// <summary>
        /// Both save paths clear the parameters, add the passport and then the shared fields from
        /// _parametros. The update path also adds P_ID_ALUNO, so a field added in _parametros
        /// reaches both procedures.
        /// </summary>
        private long _insert(tb_aluno aluno)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_SALVAR_NOVO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            _parametros(aluno);
            return ExecuteProcedure(proc);
        }

        private long _update(tb_aluno aluno)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_SALVAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_ALUNO", aluno.ID_ALUNO);
            _parametros(aluno);
            return ExecuteProcedure(proc);
        }

        /// <summary>
        /// Adds the fields shared by insert and update. It expects DB.ParameterClear to have been
        /// called already by its caller.
        /// </summary>
        private void _parametros(tb_aluno aluno)
        {
            DB.ParameterAdd("P_DS_NOME", aluno.DS_NOME);
            DB.ParameterAdd("P_CD_MATRICULA", aluno.CD_MATRICULA);
            DB.ParameterAdd("P_CD_CPF", aluno.CD_CPF);
            DB.ParameterAdd("P_DS_EMAIL", aluno.DS_EMAIL);
            DB.ParameterAdd("P_ID_USUARIO", aluno.ID_USUARIO);
            DB.ParameterAdd("P_FL_ATIVO", aluno.FL_ATIVO);
            DB.ParameterAdd("P_ID_SITUACAO", aluno.ID_SITUACAO);
            DB.ParameterAdd("P_ACCESS_TURMA", aluno.ACCESS_TURMA);
            DB.ParameterAdd("P_FL_TIPOMATRICULA", aluno.FL_TIPOMATRICULA);
        }

        private DataTable _login(long ID_USUARIO, long ID_DISPOSITIVO, DateTime DT_REF)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_LOGIN3";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("ID_USUARIO", ID_USUARIO);
            DB.ParameterAdd("P_ID_DISPOSITIVO", ID_DISPOSITIVO);
            DB.ParameterAdd("P_DT_REF", DT_REF);
            return ExecuteProcedureDT(proc);
        }

        private DataTable _register_aluno(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_REGISTER_ALUNO3";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_GCM", GCM);
            DB.ParameterAdd("P_EMAIL", EMAIL);
            DB.ParameterAdd("P_GCM_SENHA", GCM_SENHA);
            DB.ParameterAdd("P_DS_SENHA", DS_SENHA);
            DB.ParameterAdd("P_ID_DISPOSITIVO", ID_DISPOSITIVO);
            return ExecuteProcedureDT(proc);
        }

        private DataTable _aluno_register(int GCM, String GCM_SENHA, String EMAIL, String DS_SENHA, long ID_DISPOSITIVO, String LINGUA)
        {
            String proc = "PCK_POR_MOBILE.ALUNO_REGISTER_ALUNO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_GCM", GCM);
            DB.ParameterAdd("P_EMAIL", EMAIL);
            DB.ParameterAdd("P_GCM_SENHA", GCM_SENHA);
            DB.ParameterAdd("P_DS_SENHA", DS_SENHA);
            DB.ParameterAdd("P_ID_DISPOSITIVO", ID_DISPOSITIVO);
            DB.ParameterAdd("P_LINGUA", LINGUA);
            return ExecuteProcedureDT(proc);
        }

        /// <summary>
        /// Runs as a non-query procedure without the passport parameter, and returns the integer
        /// from ExecuteNonQueryProc.
        /// </summary>
        public int update_lingua(long id_aluno, string lingua)
        {
            string proc = "PCK_POR_MOBILE.UPDATE_LINGUA";

            DB.ParameterClear();
            DB.ParameterAdd("id_aluno", id_aluno);
            DB.ParameterAdd("lingua", lingua);
            return ExecuteNonQueryProc(proc);
        }
    }
}
