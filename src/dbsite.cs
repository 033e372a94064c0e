/*
 * Copies changed records from a MySQL database, reached through the DBSITE connection string, into
 * the platform through proc_dbsite_* objects. sync_triggered reads a batch of change events from
 * wise_triggered that come after a stored id. Each event is routed by its table code to a handler,
 * which re-reads the current source row over the same open connection. The handler then passes
 * that row, with the event's action code, to the matching proc object's Execute. After the whole
 * batch succeeds, the last event id is handed to proc_dbsite_cdb_triggered. Every handler depends
 * on sync_triggered opening the connection first and closing it in its finally block.
 */
using MySql.Data.MySqlClient;
using System.Data;
using System;
using ralvelin.plataforma.comum.models;
using fentera.comum;


using fentera.interfaces;
using fentera.models.rich_models;


namespace fentera.negocio
{

    public class dbsite : BaseNegocio, idbsite
    {
        //Classe de acesso ao dbsite

        protected MySqlConnection DB_MYSQL;
        /// <summary>
        /// Read from the application configuration when the instance is constructed. If there is no
        /// DBSITE entry, the indexer returns null and construction fails with a
        /// NullReferenceException.
        /// </summary>
        protected string mysql_connString = System.Configuration.ConfigurationManager.ConnectionStrings["DBSITE"].ConnectionString;


        /// <summary>
        /// Replaces DB_MYSQL with a new, opened connection. It must run before ExecuteQueryMYSQL or
        /// any handler, because they all create their commands on DB_MYSQL.
        /// </summary>
        protected void OpenMySQLConnection()
        {
            DB_MYSQL = new MySqlConnection(mysql_connString);
            DB_MYSQL.Open();
        }


        /// <summary>
        /// Closes the connection only when it is still open. DB_MYSQL must already have been set by
        /// OpenMySQLConnection, otherwise the State check throws.
        /// </summary>
        protected void CloseMySQLConnection()
        {
            if (DB_MYSQL.State == ConnectionState.Open)
            {
                DB_MYSQL.Close();
            }
        }


        /// <summary>
        /// Runs a parameterised query on the already open DB_MYSQL and returns all rows as a
        /// DataTable. param is a flat array of alternating names and values, or null for no
        /// parameters.
        /// </summary>
        protected DataTable ExecuteQueryMYSQL(string strSQL, string[] param)
        {
            MySqlCommand sqlComm = DB_MYSQL.CreateCommand();
            sqlComm.CommandText = strSQL;

            // adiciona os parametros
            if (param != null)
            {
                // Steps by two through the pairs. For example, { "@cgm", "5", "@unidade", "2" }
                // adds @cgm=5 and @unidade=2. An odd-length array makes param[i + 1] go out of
                // range on the last name.
                for (int i = 0; i < param.Length; i += 2)
                {
                    // Define os parametros
                    sqlComm.Parameters.AddWithValue(param[i], param[i + 1]);
                }
            }

            // Every value is bound as a string, and MySQL converts it when comparing against
            // numeric or date columns.
            MySqlDataReader drd = sqlComm.ExecuteReader();

            // declaração de datatable. Passagem como referencia.
            var ds = new DataSet();
            var dtbl = new DataTable();
            ds.Tables.Add(dtbl);
            // Placing the table in a DataSet with EnforceConstraints off lets Load accept rows
            // that break key or non-null constraints inferred from the reader's schema, instead of
            // throwing a ConstraintException.
            ds.EnforceConstraints = false;
            dtbl.Load(drd);
            // Closed before returning because a MySQL connection allows only one open reader at a
            // time, and the next handler queries on the same connection.
            drd.Close();

            return dtbl;
        }




        /// <summary>
        /// Processes one batch of at most 100 change events. It returns the number of event rows
        /// fetched, or -1 after an exception, which write_log records. Callers can repeat it until
        /// it returns 0.
        /// </summary>
        public long sync_triggered()
        {

            //objeto de proc para limpar a triggered
            cdb_triggered dbt = new cdb_triggered().getFirst();
            long triggeredProcessed = -2;

            // Both this call and the getFirst lookup sit outside the try, so a failure in either
            // propagates to the caller without logging and without reaching the finally block.
            OpenMySQLConnection();
            // Starts at 0, so an empty batch leaves it at 0 and the checkpoint step below is
            // skipped.
            long? id_last_processed = 0;
            try
            {

                //retorna os 100 proxiomos...
                string sql = "SELECT id_triggered,tabela_triggered,tipo_triggered,cgm,unidade,perfil,id,data" +
                     " FROM wise_triggered WHERE id_triggered>@id_triggered order by id_triggered LIMIT 100";

                // Fetches only events with an id strictly greater than the stored id, in ascending
                // order. With a stored id of 500, it returns the next 100 or fewer events above
                // 500.
                DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id_triggered", dbt.id.ToString() });

                foreach (DataRow dr in dt.Rows)
                {

                    int triggered_table = Convert.ToInt32(dr["tabela_triggered"]);
                    int triggered_tipo = Convert.ToInt32(dr["tipo_triggered"]);
                    long? cgm = FormataDados.getDBInt64(dr, "cgm");
                    long? unidade = FormataDados.getDBInt64(dr, "unidade");
                    long? perfil = FormataDados.getDBInt64(dr, "perfil");
                    long? id = FormataDados.getDBInt64(dr, "id");
                    DateTime? data = FormataDados.getDBDate(dr, "data");

                    // Overwritten on every row. Because the query sorts by id_triggered ascending,
                    // the value after the loop is the highest id in the batch, for example 600 if
                    // ids 501 to 600 came back.
                    id_last_processed = FormataDados.getDBInt64(dr, "id_triggered");


                    // Any code outside 1 to 9 matches no case and is skipped. Such an event still
                    // counts in the return value and still advances id_last_processed.
                    switch (triggered_table)
                    {
                        // Codes 1 to 4 and 6 use only the id column. If a needed column is null,
                        // calling .Value throws, the whole batch stops, and the method returns -1.
                        case (1):
                            {
                                //cdb_unidades

                                cdb_unidades(triggered_tipo, id.Value);
                                break;

                            }
                        case (2):
                            {
                                //cdb_idiomas

                                cdb_idiomas(triggered_tipo, id.Value);
                                break;
                            }

                        case (3):
                            {
                                //cdb_niveis

                                cdb_niveis(triggered_tipo, id.Value);
                                break;
                            }
                        case (4):
                            {
                                //cdb_turmas

                                cdb_turmas(triggered_tipo, id.Value);
                                break;
                            }
                        // Students are keyed by cgm, unidade and perfil rather than by id, so all
                        // three columns must be non-null here.
                        case (5):
                            {
                                //cdb_alunos

                                cdb_alunos(triggered_tipo, cgm.Value, unidade.Value, perfil.Value);
                                break;
                            }
                        case (6):
                            {
                                //cdb_usuariosturmas

                                cdb_usuariosturmas(triggered_tipo, id.Value);
                                break;
                            }
                        // The event's perfil column is passed as the bimestre argument and its id
                        // column as the turma argument of cdb_boletim.
                        case (7):
                            {
                                //cdb_boletim

                                cdb_boletim(triggered_tipo, cgm.Value, unidade.Value, perfil.Value, id.Value);
                                break;
                            }
                        // Diary entries are keyed by cgm and the event's data column, so both must
                        // be non-null.
                        case (8):
                            {
                                //cdb_diario

                                cdb_diario(triggered_tipo, cgm.Value, data.Value);
                                break;
                            }
                        // The event's unidade and perfil columns are passed as the previous and
                        // current turma values.
                        case (9):
                            {
                                //transferencias alunos

                                cdb_transferencias(triggered_tipo, cgm.Value, unidade.Value, perfil.Value);
                                break;
                            }
                    }//switch

                }// foreach


                // Counts every fetched event, including those with unknown table codes and those
                // whose re-read found no row.
                triggeredProcessed = dt.Rows.Count;

                //limpa a triggered

                // limpa os ja processados - aumentar o efeito de velocidade
                if (id_last_processed > 0)
                {
                    // This is reached only when every row in the batch was dispatched without an
                    // exception, so a failing row leaves the batch's last id unsent and the next
                    // call reads from the same stored id.
                    proc_dbsite_cdb_triggered p = new proc_dbsite_cdb_triggered() { ID = id_last_processed.Value };
                    p.Execute();
                }

            }
            catch (Exception ex)
            {

                // Replaces the count with -1. The checkpoint above has not run at this point.
                triggeredProcessed = -1;
                this.write_log(ex);

            }
            finally
            {

                //fecha a conexão
                CloseMySQLConnection();

            }

            return triggeredProcessed;
        }

        #region cdb_unidades

        /// <summary>
        /// Every handler that takes an id follows this pattern. It re-reads the source row by key
        /// and calls Execute once per returned row, with ACTION set to the event's tipo. If the row
        /// no longer exists in the source, nothing is sent for that event.
        /// </summary>
        private void cdb_unidades(int tipo_triggered, long id)
        {

            //cdb_unidades
            string sql = "SELECT ID,UNIDADE,CODIGO FROM cdb_unidades WHERE ID=@id";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id", id.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_unidades()
                {
                    ACTION = (long)tipo_triggered,
                    ID = FormataDados.getDBInt64(dr, "ID"),
                    UNIDADE = FormataDados.getDBString(dr, "UNIDADE"),
                    CODIGO = FormataDados.getDBInt64(dr, "CODIGO"),

                };
                p.Execute();

            }

        }

        #endregion


        #region cdb_idiomas

        /// <summary>
        /// Same pattern as cdb_unidades. The language row carries its CODIGO and UNIDADE as
        /// numbers.
        /// </summary>
        private void cdb_idiomas(int tipo_triggered, long id)
        {

            //cdb_idiomas
            string sql = "SELECT ID,IDIOMA,CODIGO,UNIDADE FROM cdb_idiomas WHERE ID=@id";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id", id.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_idiomas()
                {
                    ACTION = (long)tipo_triggered,
                    ID = FormataDados.getDBInt64(dr, "ID"),
                    IDIOMA = FormataDados.getDBString(dr, "IDIOMA"),
                    CODIGO = FormataDados.getDBInt64(dr, "CODIGO"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),


                };
                p.Execute();

            }

        }

        #endregion

        #region cdb_niveis

        /// <summary>
        /// Same pattern. The level row also carries the numeric IDIOMA it belongs to.
        /// </summary>
        private void cdb_niveis(int tipo_triggered, long id)
        {

            //cdb_niveis
            string sql = "SELECT ID,NIVEL,IDIOMA,CODIGO,UNIDADE FROM cdb_niveis WHERE ID=@id";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id", id.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_niveis()
                {
                    ACTION = (long)tipo_triggered,
                    ID = FormataDados.getDBInt64(dr, "ID"),
                    NIVEL = FormataDados.getDBString(dr, "NIVEL"),
                    IDIOMA = FormataDados.getDBInt64(dr, "IDIOMA"),
                    CODIGO = FormataDados.getDBInt64(dr, "CODIGO"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),


                };
                p.Execute();

            }

        }
        #endregion

        #region cdb_turmas

        /// <summary>
        /// Same pattern. Both dates go through getDBDate, and STATUS and PEC are copied as strings.
        /// </summary>
        private void cdb_turmas(int tipo_triggered, long id)
        {

            //cdb_turmas
            string sql = "SELECT ID,DESCRICAO,NIVEL,PEC,DATA_CRIACAO,DATA_TERMINO,UNIDADE,CODIGO,STATUS FROM cdb_turmas WHERE ID=@id";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id", id.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_turmas()
                {
                    ACTION = (long)tipo_triggered,
                    ID = FormataDados.getDBInt64(dr, "ID"),
                    DESCRICAO = FormataDados.getDBString(dr, "DESCRICAO"),
                    NIVEL = FormataDados.getDBInt64(dr, "NIVEL"),
                    DATA_CRIACAO = FormataDados.getDBDate(dr, "DATA_CRIACAO"),
                    DATA_TERMINO = FormataDados.getDBDate(dr, "DATA_TERMINO"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),
                    CODIGO = FormataDados.getDBInt64(dr, "CODIGO"),
                    STATUS = FormataDados.getDBString(dr, "STATUS"),
                    PEC = FormataDados.getDBString(dr, "PEC"),

                };
                p.Execute();

            }

        }

        #endregion


        #region cdb_alunos

        /// <summary>
        /// Syncs one student, identified by the combination of cgm, unidade and perfil.
        /// </summary>
        private void cdb_alunos(int tipo_triggered, long cgm, long unidade, long perfil)
        {


            // For tipo 3 the source is not queried. Only the three key values from the event are
            // sent, so this action works even when the source row is already gone.
            if (tipo_triggered == 3)
            {
                var p = new proc_dbsite_cdb_alunos()
                {
                    //só tem o apagar
                    ACTION = (long)tipo_triggered,
                    CGM = cgm,
                    UNIDADE = unidade,
                    PERFIL = perfil
                };
                p.Execute();
                return;
            }

            //cdb_alunos
            string sql = "SELECT CGM,UNIDADE,PERFIL,NOME,EMAIL," +
                                     "SENHA_MD5,SENHA_TEMP,LOGIN,DATA_CADASTRO," +
                                     "DATANASCIMENTO,TIPO FROM cdb_alunos WHERE cgm=@cgm AND " +
                                     "unidade=@unidade AND perfil=@perfil";
            // All three key parts must match. For any other tipo, a student whose row is missing
            // sends nothing.
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@cgm", cgm.ToString(), "@unidade", unidade.ToString(), "@perfil", perfil.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_alunos()
                {
                    ACTION = (long)tipo_triggered,
                    CGM = FormataDados.getDBInt64(dr, "CGM"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),
                    PERFIL = FormataDados.getDBInt64(dr, "PERFIL"),
                    NOME = FormataDados.getDBString(dr, "NOME"),
                    EMAIL = FormataDados.getDBString(dr, "EMAIL"),
                    SENHA_MD5 = FormataDados.getDBString(dr, "SENHA_MD5"),
                    SENHA_TEMP = FormataDados.getDBInt64(dr, "SENHA_TEMP"),
                    LOGIN = FormataDados.getDBString(dr, "LOGIN"),
                    DATA_CADASTRO = FormataDados.getDBDate(dr, "DATA_CADASTRO"),
                    DATANASCIMENTO = FormataDados.getDBDate(dr, "DATANASCIMENTO"),
                    TIPO = FormataDados.getDBString(dr, "TIPO"),


                };
                p.Execute();




            }

        }


        #endregion

        #region cdb_usuariosturmas

        /// <summary>
        /// Re-reads one student-class enrolment by its ID and copies its class, login and
        /// enrolment-type fields.
        /// </summary>
        private void cdb_usuariosturmas(int tipo_triggered, long id)
        {

            //cdb_usuariosturmas //id,cgm, unidade,perfil,turma,login_turmas,login_curso,login
            string sql = "SELECT ID,CGM,UNIDADE,PERFIL,TURMA,TIPO," +
                                     "LOGIN,LOGIN_TURMAS,LOGIN_CURSO," +
                                     "TIPOMATRICULA FROM cdb_usuariosturmas WHERE ID=@id";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@id", id.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_usuariosturmas()
                {
                    ACTION = (long)tipo_triggered,
                    ID = FormataDados.getDBInt64(dr, "ID"),
                    CGM = FormataDados.getDBInt64(dr, "CGM"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),
                    PERFIL = FormataDados.getDBInt64(dr, "PERFIL"),
                    TURMA = FormataDados.getDBInt64(dr, "TURMA"),
                    TIPO = FormataDados.getDBString(dr, "TIPO"),
                    LOGIN = FormataDados.getDBString(dr, "LOGIN"),
                    LOGIN_TURMAS = FormataDados.getDBString(dr, "LOGIN_TURMAS"),
                    LOGIN_CURSO = FormataDados.getDBString(dr, "LOGIN_CURSO"),
                    TIPOMATRICULA = FormataDados.getDBString(dr, "TIPOMATRICULA")


                };
                p.Execute();
            }

        }


        #endregion


        #region cdb_boletim

        /// <summary>
        /// Matches on a four-part key. The bimestre and turma values come from the event's perfil
        /// and id columns. Grade, test and absence columns are read as doubles, and the remaining
        /// columns as strings or a date.
        /// </summary>
        private void cdb_boletim(int tipo_triggered, long cgm, long unidade, long bimestre, long turma)
        {

            //cdb_boletim
            string sql = "SELECT CGM,UNIDADE,PERFIL,BIMESTRE,NIVEL,TURMA,FLAG2,OBSERVACAO," +
                                     "MEDIAESCRITA1,MEDIAESCRITA2,MEDIAESCRITAF,TESTEORAL1," +
                                     "TESTEORAL2,TESTEORALF,TESTEESCRITO1,TESTEESCRITO2," +
                                     "TESTEESCRITOF,MEDIAFINAL1,MEDIAFINAL2,MEDIAFINALF," +
                                     "FALTAS1,FALTAS2,FALTASF,PROFESSOR,TITULO," +
                                     "DESCRICAO,OBJETIVO,DESCPROJETO,ORALVOCABULARY1," +
                                     "ORALVOCABULARY2,ORALGRAMMAR1,ORALGRAMMAR2,ORALPRON1," +
                                     "ORALPRON2,ORALFLUENCY1,ORALFLUENCY2,ORALPART1,ORALPART2," +
                                     "NOTASPEAK,ORALOBS1,ORALOBS2,FLAGORAL1,FLAGORAL2," +
                                     "DESCRICAOSPEECH,NOTASPEECH,FREQONLINE,DATA,PAPER,RESULTPAPER,YLE" +
                                     " FROM cdb_boletim where cgm=@cgm and unidade=@unidade and bimestre=@bimestre and " +
                                     "turma=@turma";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@cgm", cgm.ToString(), "@unidade", unidade.ToString(), "@bimestre", bimestre.ToString(), "@turma", turma.ToString() });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_boletim()
                {
                    ACTION = (long)tipo_triggered,
                    CGM = FormataDados.getDBInt64(dr, "CGM"),
                    UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),
                    PERFIL = FormataDados.getDBInt64(dr, "PERFIL"),
                    BIMESTRE = FormataDados.getDBInt64(dr, "BIMESTRE"),
                    NIVEL = FormataDados.getDBInt64(dr, "NIVEL"),
                    TURMA = FormataDados.getDBInt64(dr, "TURMA"),
                    FLAG2 = FormataDados.getDBInt64(dr, "FLAG2"),
                    OBSERVACAO = FormataDados.getDBString(dr, "OBSERVACAO"),
                    MEDIAESCRITA1 = FormataDados.getDBDouble(dr, "MEDIAESCRITA1"),
                    MEDIAESCRITA2 = FormataDados.getDBDouble(dr, "MEDIAESCRITA2"),
                    MEDIAESCRITAF = FormataDados.getDBDouble(dr, "MEDIAESCRITAF"),
                    TESTEORAL1 = FormataDados.getDBDouble(dr, "TESTEORAL1"),
                    TESTEORAL2 = FormataDados.getDBDouble(dr, "TESTEORAL2"),
                    TESTEORALF = FormataDados.getDBDouble(dr, "TESTEORALF"),
                    TESTEESCRITO1 = FormataDados.getDBDouble(dr, "TESTEESCRITO1"),
                    TESTEESCRITO2 = FormataDados.getDBDouble(dr, "TESTEESCRITO2"),
                    TESTEESCRITOF = FormataDados.getDBDouble(dr, "TESTEESCRITOF"),
                    MEDIAFINAL1 = FormataDados.getDBDouble(dr, "MEDIAFINAL1"),
                    MEDIAFINAL2 = FormataDados.getDBDouble(dr, "MEDIAFINAL2"),
                    MEDIAFINALF = FormataDados.getDBDouble(dr, "MEDIAFINALF"),
                    FALTAS1 = FormataDados.getDBDouble(dr, "FALTAS1"),
                    FALTAS2 = FormataDados.getDBDouble(dr, "FALTAS2"),
                    FALTASF = FormataDados.getDBDouble(dr, "FALTASF"),
                    PROFESSOR = FormataDados.getDBString(dr, "PROFESSOR"),
                    TITULO = FormataDados.getDBString(dr, "TITULO"),
                    DESCRICAO = FormataDados.getDBString(dr, "DESCRICAO"),
                    OBJETIVO = FormataDados.getDBString(dr, "OBJETIVO"),
                    DESCPROJETO = FormataDados.getDBString(dr, "DESCPROJETO"),
                    ORALVOCABULARY1 = FormataDados.getDBString(dr, "ORALVOCABULARY1"),
                    ORALVOCABULARY2 = FormataDados.getDBString(dr, "ORALVOCABULARY2"),
                    ORALGRAMMAR1 = FormataDados.getDBString(dr, "ORALGRAMMAR1"),
                    ORALGRAMMAR2 = FormataDados.getDBString(dr, "ORALGRAMMAR2"),
                    ORALPRON1 = FormataDados.getDBString(dr, "ORALPRON1"),
                    ORALPRON2 = FormataDados.getDBString(dr, "ORALPRON2"),
                    ORALFLUENCY1 = FormataDados.getDBString(dr, "ORALFLUENCY1"),
                    ORALFLUENCY2 = FormataDados.getDBString(dr, "ORALFLUENCY2"),
                    ORALPART1 = FormataDados.getDBString(dr, "ORALPART1"),
                    ORALPART2 = FormataDados.getDBString(dr, "ORALPART2"),
                    NOTASPEAK = FormataDados.getDBDouble(dr, "NOTASPEAK"),
                    ORALOBS1 = FormataDados.getDBString(dr, "ORALOBS1"),
                    ORALOBS2 = FormataDados.getDBString(dr, "ORALOBS2"),
                    FLAGORAL1 = FormataDados.getDBString(dr, "FLAGORAL1"),
                    FLAGORAL2 = FormataDados.getDBString(dr, "FLAGORAL2"),
                    DESCRICAOSPEECH = FormataDados.getDBString(dr, "DESCRICAOSPEECH"),
                    NOTASPEECH = FormataDados.getDBDouble(dr, "NOTASPEECH"),
                    FREQONLINE = FormataDados.getDBDouble(dr, "FREQONLINE"),
                    DATA = FormataDados.getDBDate(dr, "DATA"),
                    PAPER = FormataDados.getDBString(dr, "PAPER"),
                    RESULTPAPER = FormataDados.getDBDouble(dr, "RESULTPAPER"),
                    YLE = FormataDados.getDBString(dr, "YLE"),


                };
                p.Execute();
            }

        }


        #endregion

        #region cdb_diario

        private void cdb_diario(int tipo_triggered, long cgm, DateTime data)
        {

            //cdb_diario
            string data_filtro = data.Year.ToString("D4") + data.Month.ToString("D2") + data.Day.ToString("D2");

            // data_filtro is an eight-digit yyyyMMdd string with no separators and no time part, a
            // form MySQL accepts as a date literal. The match therefore covers only the calendar
            // day.
            string sql = "SELECT CGM,DATA,SITUACAO,DATAATUALIZACAO," +
                                     "DESCRICAO FROM cdb_diario where cgm=@cgm and data=@data";
            DataTable dt = this.ExecuteQueryMYSQL(sql, new string[] { "@cgm", cgm.ToString(), "@data", data_filtro });

            foreach (DataRow dr in dt.Rows)
            {

                var p = new proc_dbsite_cdb_diario()
                {
                    ACTION = (long)tipo_triggered,
                    CGM = FormataDados.getDBInt64(dr, "CGM"),
                    DATA = FormataDados.getDBDate(dr, "DATA"),
                    SITUACAO = FormataDados.getDBString(dr, "SITUACAO"),
                    DATAATUALIZACAO = FormataDados.getDBDate(dr, "DATAATUALIZACAO"),
                    DESCRICAO = FormataDados.getDBString(dr, "DESCRICAO"),


                };
                p.Execute();

            }

        }


        #endregion


        #region cdb_transferencias

        /// <summary>
        /// Does not query the source. It sends the three values received from the event directly,
        /// together with the action code.
        /// </summary>
        private void cdb_transferencias(int tipo_triggered, long cgm, long turmaanterior, long turmaatual)
        {


            //cdb_transferencias //cgm,turmaanterior,turmaatual

            var p = new proc_cdb_transferencias()
            {
                ACTION = (long)tipo_triggered,
                CGM = cgm,
                TURMA_ANTERIOR = turmaanterior,
                TURMA_ATUAL = turmaatual
            };
            p.Execute();


        }

        #endregion

    }
}
