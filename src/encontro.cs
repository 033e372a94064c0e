/*
 * Reads and writes encontro records through stored procedures and turns each result into entity
 * objects, option lists or integer results. Most methods follow one path: a public method calls a
 * private or public get_ method, which clears the inherited DB parameters, adds its named
 * parameters and runs ExecuteProc or ExecuteNonQueryProc. When rows come back, the public method
 * hands the DataTable to a static factory on the entity type. Saving a ZoomEncontro is the
 * exception: it opens its own SqlConnection from the CON_SQL connection string. The sort,
 * recurrence and timezone option lists are built in code, not read from the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
namespace fentera.negocio
{
    /// <summary>
    /// Gets the DB parameter object and the ExecuteProc and ExecuteNonQueryProc helpers from
    /// BaseNegocio and implements iencontro. It declares no fields of its own, so the only state
    /// shared between a method's parameter calls and its execute call lives in the inherited DB
    /// object.
    /// </summary>
    public class encontro : BaseNegocio, iencontro
    {
        /// <summary>
        /// Returns one page of a student's encontros for a class, filtered by search_text. page is
        /// one-based and is turned into the procedure's zero-based page_no by get_encontro_aluno. A
        /// result with no rows gives the empty list created here rather than null, so callers can
        /// enumerate it without a check.
        /// </summary>
        public List<EncontroAluno> listar_encontro_aluno(long id_aluno, int id_turma, string search_text, int page)
        {
            try
            {
                List<EncontroAluno> model = new List<EncontroAluno>();
                DataTable dt = get_encontro_aluno(id_aluno, id_turma, search_text, page);
                if (dt.Rows.Count > 0)
                {
                    model = EncontroAluno.CreateAlunoEncontros(dt);
                }
                return model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Page size is fixed at 10 here, unlike the 100 used by listar. Example: page 3 sends
        /// page_no 2 and page_size 10, so the procedure is asked for the 21st to 30th rows.
        /// </summary>
        private DataTable get_encontro_aluno(long id_aluno, int id_turma, string search_text, int page)
        {
            try
            {
                string procedure = "PCK_POR_MOBILE.ENCONTROS";
                // Parameters collect on the inherited DB object between this clear and the execute
                // call. Clearing first keeps parameters added by an earlier call on the same
                // object from being sent with this procedure.
                DB.ParameterClear();
                DB.ParameterAdd("id_aluno", id_aluno);
                DB.ParameterAdd("id_turma", id_turma);
                DB.ParameterAdd("search_param", search_text);
                // Converts the caller's one-based page to the zero-based page_no, so page 1
                // becomes 0. A page of 0 or less sends a negative page_no.
                DB.ParameterAdd("page_no", page - 1);
                DB.ParameterAdd("page_size", 10);
                return this.ExecuteProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a paged result of encontros that match the filter fields of encontro. page_no is
        /// zero-based and is sent unchanged. When rows come back, the paging numbers are derived
        /// from the page size of 100 and the TOTAL column of the first row, and the sort options
        /// are attached. When none come back, list stays empty, the counters are zero and
        /// listOrdenacao is left unset by this method.
        /// </summary>
        public WISELista<Encontro> listar(Encontro encontro, int page_no)
        {
            WISELista<Encontro> model = new WISELista<Encontro>();
            model.paginacao = new WISEPaginacao();
            model.list = new List<Encontro>();
            DataTable dt = get_encontros(encontro, page_no);

            if (dt.Rows.Count > 0)
            {
                model.list = Encontro.CreateList(dt);
                // primeiro and ultimo are the one-based positions of the first and last rows on
                // this page. Example: page_no 2 with 37 rows gives primeiro 201 and ultimo 237.
                // The factor 100 here and in termino must match the page_size sent by
                // get_encontros.
                model.paginacao.primeiro = ((page_no * 100) + 1);
                model.paginacao.ultimo = (page_no * 100) + dt.Rows.Count;
                // quantidade receives page_no as passed, not a row count.
                model.paginacao.quantidade = page_no;
                // TOTAL is read from the first row only. A DBNull there makes Convert.ToInt32
                // throw InvalidCastException.
                model.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                // termino is the last zero-based page: TOTAL divided by 100, rounded up, less one.
                // For example, a TOTAL of 250 gives 2 and one of 200 gives 1. The decimal
                // conversion avoids integer overflow.
                model.paginacao.termino = (int)Math.Ceiling(Convert.ToDecimal(dt.Rows[0]["TOTAL"]) / 100) - 1;
                model.listOrdenacao = this.selectlist_ordenacao();
            }
            else
            {
                // termino is not assigned on this branch and keeps whatever value WISEPaginacao
                // starts with.
                model.paginacao.primeiro = model.paginacao.ultimo = model.paginacao.quantidade = model.paginacao.total = 0;
            }
            return model;

        }

        /// <summary>
        /// Sends the filter fields, a fixed page_size of 100, the zero-based page_no and order_by,
        /// in that order after clearing the DB parameters. This reader has no try/catch, so
        /// exceptions from ExecuteProc reach listar directly.
        /// </summary>
        private DataTable get_encontros(Encontro encontro, int page_no)
        {
            string procedure = "PCK_POR_ENCONTRO.LISTA";
            DB.ParameterClear();
            DB.ParameterAdd("titulo", encontro.ds_titulo);
            DB.ParameterAdd("nivel", encontro.ds_nivel);
            DB.ParameterAdd("id_professor", encontro.id_professor);
            DB.ParameterAdd("page_size", 100);
            DB.ParameterAdd("page_no", page_no);
            DB.ParameterAdd("order_by", encontro.order_by);
            return this.ExecuteProc(procedure);
        }
        /// <summary>
        /// Sort options shown with the encontro list. The values are the strings 1 to 4, covering
        /// title and level, each ascending and then descending. listar attaches this list only when
        /// its query returns rows.
        /// </summary>
        public WISESelect selectlist_ordenacao()
        {
            WISESelect list = new WISESelect();

            list.Add(new SelectValue() { text = "Titulo (asc)", value = "1" });
            list.Add(new SelectValue() { text = "Titulo (desc)", value = "2" });
            list.Add(new SelectValue() { text = "Nivel (asc)", value = "3" });
            list.Add(new SelectValue() { text = "Nivel (desc)", value = "4" });

            return list;
        }
        /// <summary>
        /// Deletes by id and returns the integer from ExecuteNonQueryProc. The id is passed under
        /// the parameter name video_recording_id.
        /// </summary>
        public int delete_encontro(long id)
        {
            string procedure = "PCK_POR_ENCONTRO.DELETE";
            DB.ParameterClear();
            DB.ParameterAdd("video_recording_id", id);
            return this.ExecuteNonQueryProc(procedure);
        }

        /// <summary>
        /// Records a student's response to an invitation. The encontro id comes from the argument,
        /// while the student id and situacao come from model. Returns the integer from
        /// ExecuteNonQueryProc.
        /// </summary>
        public int respond_encontro_invitar(long id_encontro, RespondInvitar model)
        {
            string procedure = "PCK_POR_ENCONTRO.RESPOND_INVITAR";
            DB.ParameterClear();
            DB.ParameterAdd("id_encontro", id_encontro);
            DB.ParameterAdd("id_aluno", model.id_aluno);
            DB.ParameterAdd("situacao", model.situacao);
            return this.ExecuteNonQueryProc(procedure);
        }

        /// <summary>
        /// Recurrence options built in code. The values are the strings 1, 2 and 3 for daily,
        /// weekly and monthly.
        /// </summary>
        public WISESelect selectlist_recurrence()
        {
            WISESelect list = new WISESelect();

            list.Add(new SelectValue() { text = "Daily", value = "1" });
            list.Add(new SelectValue() { text = "Weekly", value = "2" });
            list.Add(new SelectValue() { text = "Monthly", value = "3" });

            return list;
        }
        /// <summary>
        /// Builds the teacher drop-down by calling get_professors with no id, so the id_usuario
        /// parameter is sent as null. Each option takes ID_USUARIO as its value and DS_NOME as its
        /// text.
        /// </summary>
        public WISESelect selectlist_professor()
        {
            try
            {
                return SelectValue.CreateList(this.get_professors(), "ID_USUARIO", "DS_NOME");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads one teacher by passing id_usuario to the same procedure that selectlist_professor
        /// uses, then hands the table to Professor.Create. Unlike the other detail readers, it does
        /// not check for an empty table before calling the factory.
        /// </summary>
        public Professor professor_detalhe(long id_usuario)
        {
            try
            {
                return Professor.Create(this.get_professors(id_usuario));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Public so that both teacher methods share it. id_usuario defaults to null, and that null
        /// is added as the parameter value as it stands.
        /// </summary>
        public DataTable get_professors(long? id_usuario = null)
        {
            try
            {
                string procedure = "PCK_POR_PROFESSOR.ALL";
                DB.ParameterClear();
                DB.ParameterAdd("id_usuario", id_usuario);
                return this.ExecuteProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Time zone options built in code and kept in the order listed. Each value is the zone
        /// identifier as written, and its text is the same identifier with spaces around each
        /// slash.
        /// </summary>
        public WISESelect selectlist_timezone()
        {
            WISESelect list = new WISESelect();

            list.Add(new SelectValue() { text = "Pacific / Midway", value = "Pacific/Midway" });
            list.Add(new SelectValue() { text = "Pacific / Pago_Pago", value = "Pacific/Pago_Pago" });
            list.Add(new SelectValue() { text = "Pacific / Honolulu", value = "Pacific/Honolulu" });
            list.Add(new SelectValue() { text = "America / Anchorage", value = "America/Anchorage" });
            list.Add(new SelectValue() { text = "America / Vancouver", value = "America/Vancouver" });
            list.Add(new SelectValue() { text = "America / Los_Angeles", value = "America/Los_Angeles" });
            list.Add(new SelectValue() { text = "America / Tijuana", value = "America/Tijuana" });
            list.Add(new SelectValue() { text = "America / Edmonton", value = "America/Edmonton" });
            list.Add(new SelectValue() { text = "America / Denver", value = "America/Denver" });
            list.Add(new SelectValue() { text = "America / Phoenix", value = "America/Phoenix" });
            list.Add(new SelectValue() { text = "America / Mazatlan", value = "America/Mazatlan" });
            list.Add(new SelectValue() { text = "America / Winnipeg", value = "America/Winnipeg" });
            list.Add(new SelectValue() { text = "America / Regina", value = "America/Regina" });
            list.Add(new SelectValue() { text = "America / Chicago", value = "America/Chicago" });
            list.Add(new SelectValue() { text = "America / Mexico_City", value = "America/Mexico_City" });
            list.Add(new SelectValue() { text = "America / Guatemala", value = "America/Guatemala" });
            list.Add(new SelectValue() { text = "America / El_Salvador", value = "America/El_Salvador" });
            list.Add(new SelectValue() { text = "America / Managua", value = "America/Managua" });
            list.Add(new SelectValue() { text = "America / Costa_Rica", value = "America/Costa_Rica" });
            list.Add(new SelectValue() { text = "America / Montreal", value = "America/Montreal" });
            list.Add(new SelectValue() { text = "America / New_York", value = "America/New_York" });
            list.Add(new SelectValue() { text = "America / Indianapolis", value = "America/Indianapolis" });
            list.Add(new SelectValue() { text = "America / Panama", value = "America/Panama" });
            list.Add(new SelectValue() { text = "America / Bogota", value = "America/Bogota" });
            list.Add(new SelectValue() { text = "America / Lima", value = "America/Lima" });
            list.Add(new SelectValue() { text = "America / Halifax", value = "America/Halifax" });
            list.Add(new SelectValue() { text = "America / Puerto_Rico", value = "America/Puerto_Rico" });
            list.Add(new SelectValue() { text = "America / Caracas", value = "America/Caracas" });
            list.Add(new SelectValue() { text = "America / Santiago", value = "America/Santiago" });
            list.Add(new SelectValue() { text = "America / St_Johns", value = "America/St_Johns" });
            list.Add(new SelectValue() { text = "America / Montevideo", value = "America/Montevideo" });
            list.Add(new SelectValue() { text = "America / Araguaina", value = "America/Araguaina" });
            list.Add(new SelectValue() { text = "America / Argentina / Buenos_Aires", value = "America/Argentina/Buenos_Aires" });
            list.Add(new SelectValue() { text = "America / Godthab", value = "America/Godthab" });
            list.Add(new SelectValue() { text = "America / Sao_Paulo", value = "America/Sao_Paulo" });
            list.Add(new SelectValue() { text = "Atlantic / Azores", value = "Atlantic/Azores" });
            list.Add(new SelectValue() { text = "Canada / Atlantic", value = "Canada/Atlantic" });
            list.Add(new SelectValue() { text = "Atlantic / Cape_Verde", value = "Atlantic/Cape_Verde" });
            list.Add(new SelectValue() { text = "UTC", value = "UTC" });
            list.Add(new SelectValue() { text = "Etc / Greenwich", value = "Etc/Greenwich" });
            list.Add(new SelectValue() { text = "Europe / Belgrade", value = "Europe/Belgrade" });
            list.Add(new SelectValue() { text = "CET", value = "CET" });
            list.Add(new SelectValue() { text = "Atlantic / Reykjavik", value = "Atlantic/Reykjavik" });
            list.Add(new SelectValue() { text = "Europe / Dublin", value = "Europe/Dublin" });
            list.Add(new SelectValue() { text = "Europe / London", value = "Europe/London" });
            list.Add(new SelectValue() { text = "Europe / Lisbon", value = "Europe/Lisbon" });
            list.Add(new SelectValue() { text = "Africa / Casablanca", value = "Africa/Casablanca" });
            list.Add(new SelectValue() { text = "Africa / Nouakchott", value = "Africa/Nouakchott" });
            list.Add(new SelectValue() { text = "Europe / Oslo", value = "Europe/Oslo" });
            list.Add(new SelectValue() { text = "Europe / Copenhagen", value = "Europe/Copenhagen" });
            list.Add(new SelectValue() { text = "Europe / Brussels", value = "Europe/Brussels" });
            list.Add(new SelectValue() { text = "Europe / Berlin", value = "Europe/Berlin" });
            list.Add(new SelectValue() { text = "Europe / Helsinki", value = "Europe/Helsinki" });
            list.Add(new SelectValue() { text = "Europe / Amsterdam", value = "Europe/Amsterdam" });
            list.Add(new SelectValue() { text = "Europe / Rome", value = "Europe/Rome" });
            list.Add(new SelectValue() { text = "Europe / Stockholm", value = "Europe/Stockholm" });
            list.Add(new SelectValue() { text = "Europe / Vienna", value = "Europe/Vienna" });
            list.Add(new SelectValue() { text = "Europe / Luxembourg", value = "Europe/Luxembourg" });
            list.Add(new SelectValue() { text = "Europe / Paris", value = "Europe/Paris" });
            list.Add(new SelectValue() { text = "Europe / Zurich", value = "Europe/Zurich" });
            list.Add(new SelectValue() { text = "Europe / Madrid", value = "Europe/Madrid" });
            list.Add(new SelectValue() { text = "Africa / Bangui", value = "Africa/Bangui" });
            list.Add(new SelectValue() { text = "Africa / Algiers", value = "Africa/Algiers" });
            list.Add(new SelectValue() { text = "Africa / Tunis", value = "Africa/Tunis" });
            list.Add(new SelectValue() { text = "Africa / Harare", value = "Africa/Harare" });
            list.Add(new SelectValue() { text = "Africa / Nairobi", value = "Africa/Nairobi" });
            list.Add(new SelectValue() { text = "Europe / Warsaw", value = "Europe/Warsaw" });
            list.Add(new SelectValue() { text = "Europe / Prague", value = "Europe/Prague" });
            list.Add(new SelectValue() { text = "Europe / Budapest", value = "Europe/Budapest" });
            list.Add(new SelectValue() { text = "Europe / Sofia", value = "Europe/Sofia" });
            list.Add(new SelectValue() { text = "Europe / Istanbul", value = "Europe/Istanbul" });
            list.Add(new SelectValue() { text = "Europe / Athens", value = "Europe/Athens" });
            list.Add(new SelectValue() { text = "Europe / Bucharest", value = "Europe/Bucharest" });
            list.Add(new SelectValue() { text = "Asia / Nicosia", value = "Asia/Nicosia" });
            list.Add(new SelectValue() { text = "Asia / Beirut", value = "Asia/Beirut" });
            list.Add(new SelectValue() { text = "Asia / Damascus", value = "Asia/Damascus" });
            list.Add(new SelectValue() { text = "Asia / Jerusalem", value = "Asia/Jerusalem" });
            list.Add(new SelectValue() { text = "Asia / Amman", value = "Asia/Amman" });
            list.Add(new SelectValue() { text = "Africa / Tripoli", value = "Africa/Tripoli" });
            list.Add(new SelectValue() { text = "Africa / Cairo", value = "Africa/Cairo" });
            list.Add(new SelectValue() { text = "Africa / Johannesburg", value = "Africa/Johannesburg" });
            list.Add(new SelectValue() { text = "Europe / Moscow", value = "Europe/Moscow" });
            list.Add(new SelectValue() { text = "Asia / Baghdad", value = "Asia/Baghdad" });
            list.Add(new SelectValue() { text = "Asia / Kuwait", value = "Asia/Kuwait" });
            list.Add(new SelectValue() { text = "Asia / Riyadh", value = "Asia/Riyadh" });
            list.Add(new SelectValue() { text = "Asia / Bahrain", value = "Asia/Bahrain" });
            list.Add(new SelectValue() { text = "Asia / Qatar", value = "Asia/Qatar" });
            list.Add(new SelectValue() { text = "Asia / Aden", value = "Asia/Aden" });
            list.Add(new SelectValue() { text = "Asia / Tehran", value = "Asia/Tehran" });
            list.Add(new SelectValue() { text = "Africa / Khartoum", value = "Africa/Khartoum" });
            list.Add(new SelectValue() { text = "Africa / Djibouti", value = "Africa/Djibouti" });
            list.Add(new SelectValue() { text = "Africa / Mogadishu", value = "Africa/Mogadishu" });
            list.Add(new SelectValue() { text = "Asia / Dubai", value = "Asia/Dubai" });
            list.Add(new SelectValue() { text = "Asia / Muscat", value = "Asia/Muscat" });
            list.Add(new SelectValue() { text = "Asia / Baku", value = "Asia/Baku" });
            list.Add(new SelectValue() { text = "Asia / Kabul", value = "Asia/Kabul" });
            list.Add(new SelectValue() { text = "Asia / Yekaterinburg", value = "Asia/Yekaterinburg" });
            list.Add(new SelectValue() { text = "Asia / Tashkent", value = "Asia/Tashkent" });
            list.Add(new SelectValue() { text = "Asia / Calcutta", value = "Asia/Calcutta" });
            list.Add(new SelectValue() { text = "Asia / Kathmandu", value = "Asia/Kathmandu" });
            list.Add(new SelectValue() { text = "Asia / Novosibirsk", value = "Asia/Novosibirsk" });
            list.Add(new SelectValue() { text = "Asia / Almaty", value = "Asia/Almaty" });
            list.Add(new SelectValue() { text = "Asia / Dacca", value = "Asia/Dacca" });
            list.Add(new SelectValue() { text = "Asia / Krasnoyarsk", value = "Asia/Krasnoyarsk" });
            list.Add(new SelectValue() { text = "Asia / Dhaka", value = "Asia/Dhaka" });
            list.Add(new SelectValue() { text = "Asia / Bangkok", value = "Asia/Bangkok" });
            list.Add(new SelectValue() { text = "Asia / Saigon", value = "Asia/Saigon" });
            list.Add(new SelectValue() { text = "Asia / Jakarta", value = "Asia/Jakarta" });
            list.Add(new SelectValue() { text = "Asia / Irkutsk", value = "Asia/Irkutsk" });
            list.Add(new SelectValue() { text = "Asia / Shanghai", value = "Asia/Shanghai" });
            list.Add(new SelectValue() { text = "Asia / Hong_Kong", value = "Asia/Hong_Kong" });
            list.Add(new SelectValue() { text = "Asia / Taipei", value = "Asia/Taipei" });
            list.Add(new SelectValue() { text = "Asia / Kuala_Lumpur", value = "Asia/Kuala_Lumpur" });
            list.Add(new SelectValue() { text = "Asia / Singapore", value = "Asia/Singapore" });
            list.Add(new SelectValue() { text = "Australia / Perth", value = "Australia/Perth" });
            list.Add(new SelectValue() { text = "Asia / Yakutsk", value = "Asia/Yakutsk" });
            list.Add(new SelectValue() { text = "Asia / Seoul", value = "Asia/Seoul" });
            list.Add(new SelectValue() { text = "Asia / Tokyo", value = "Asia/Tokyo" });
            list.Add(new SelectValue() { text = "Australia / Darwin", value = "Australia/Darwin" });
            list.Add(new SelectValue() { text = "Australia / Adelaide", value = "Australia/Adelaide" });
            list.Add(new SelectValue() { text = "Asia / Vladivostok", value = "Asia/Vladivostok" });
            list.Add(new SelectValue() { text = "Pacific / Port_Moresby", value = "Pacific/Port_Moresby" });
            list.Add(new SelectValue() { text = "Australia / Brisbane", value = "Australia/Brisbane" });
            list.Add(new SelectValue() { text = "Australia / Sydney", value = "Australia/Sydney" });
            list.Add(new SelectValue() { text = "Australia / Hobart", value = "Australia/Hobart" });
            list.Add(new SelectValue() { text = "Asia / Magadan", value = "Asia/Magadan" });
            list.Add(new SelectValue() { text = "SST", value = "SST" });
            list.Add(new SelectValue() { text = "Pacific / Noumea", value = "Pacific/Noumea" });
            list.Add(new SelectValue() { text = "Asia / Kamchatka", value = "Asia/Kamchatka" });
            list.Add(new SelectValue() { text = "Pacific / Fiji", value = "Pacific/Fiji" });
            list.Add(new SelectValue() { text = "Pacific / Auckland", value = "Pacific/Auckland" });
            list.Add(new SelectValue() { text = "Asia / Kolkata", value = "Asia/Kolkata" });
            list.Add(new SelectValue() { text = "Europe / Kiev", value = "Europe/Kiev" });
            list.Add(new SelectValue() { text = "America / Tegucigalpa", value = "America/Tegucigalpa" });
            list.Add(new SelectValue() { text = "Pacific / Apia", value = "Pacific/Apia" });

            return list;
        }
        /// <summary>
        /// Saves a ZoomEncontro and returns the long read from the first column of the first result
        /// row, or 0 when that value is DBNull.
        /// </summary>
        public long salvar(ZoomEncontro model)
        {
            return insert_encontro(model);
        }
        /// <summary>
        /// Runs ENCONTRO_SALVAR on its own SqlConnection from the CON_SQL connection string rather
        /// than through the inherited DB helper, so the shared DB parameters are neither used nor
        /// cleared. Every field of ZoomEncontro is added with AddWithValue, which infers each SQL
        /// type from the runtime value.
        /// </summary>
        private long insert_encontro(ZoomEncontro encontro)
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CON_SQL"].ConnectionString);
            // CommandTimeout is in seconds, so 4000 allows a little over an hour, about 66.7
            // minutes, before the command times out.
            SqlCommand cmd = new SqlCommand() { Connection = conn, CommandTimeout = 4000 };
            DataSet dsResultado = new DataSet();
            DataTable retorno = new DataTable();

            dsResultado.Clear();
            // With EnforceConstraints off, Fill loads the returned rows without checking DataSet
            // constraints.
            dsResultado.EnforceConstraints = false;

            // The connection is opened here, before the try block. The finally block closes it
            // after Fill, whether Fill succeeds or throws.
            conn.Open();

            cmd.Connection = conn;

            cmd.Parameters.AddWithValue("@ds_titulo", encontro.ds_titulo);
            cmd.Parameters.AddWithValue("@ds_descr", encontro.ds_descr);
            cmd.Parameters.AddWithValue("@id_nivel", encontro.id_nivel);
            cmd.Parameters.AddWithValue("@id_zoom_encontro", encontro.id_zoom_encontro);
            cmd.Parameters.AddWithValue("@iniciar_url", encontro.iniciar_url);
            cmd.Parameters.AddWithValue("@juntar_url", encontro.juntar_url);
            cmd.Parameters.AddWithValue("@tipo", encontro.tipo);
            cmd.Parameters.AddWithValue("@id_usuario", encontro.id_usuario);
            cmd.Parameters.AddWithValue("@situacao", encontro.situacao);
            cmd.Parameters.AddWithValue("@id_dominio", encontro.id_dominio);
            cmd.Parameters.AddWithValue("@dt_iniciar", encontro.dt_iniciar);
            cmd.Parameters.AddWithValue("@dt_termino", encontro.dt_termino);
            cmd.Parameters.AddWithValue("@recurrence_tipo", encontro.recurrence_tipo);
            cmd.Parameters.AddWithValue("@duracao", encontro.duracao);
            cmd.Parameters.AddWithValue("@ut_encontro", encontro.ut_encontro);
            cmd.Parameters.AddWithValue("@ut_turma", encontro.ut_turma);
            cmd.Parameters.AddWithValue("@id_encontro", encontro.id_encontro);
            cmd.Parameters.AddWithValue("@id_professor", encontro.id_professor);
            cmd.Parameters.AddWithValue("@id_criar", encontro.id_criar);
            cmd.Parameters.AddWithValue("@weekly_recurrence", encontro.weekly_recurrence);
            cmd.Parameters.AddWithValue("@timezone", encontro.timezone);

            // The brackets make SQL Server read the whole dotted name as one identifier, so the
            // dot is part of the procedure name rather than a schema separator.
            cmd.CommandText = "[PCK_POR_ENCONTRO.ENCONTRO_SALVAR]";
            cmd.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                adapter.Fill(dsResultado);
                // Only the first result table is kept. If the procedure returns no result set,
                // Tables[0] throws before retorno is set.
                retorno = dsResultado.Tables[0];
            }
            finally
            {
                dsResultado.Dispose();
                dsResultado = null;
                adapter.Dispose();
                conn.Close();
            }
            // With no rows, Rows[0] throws IndexOutOfRangeException. A DBNull first value falls
            // through to return 0, and any other value is converted with Convert.ToInt64.
            if (retorno.Rows[0][0] != DBNull.Value)
            {
                return Convert.ToInt64(retorno.Rows[0][0]);
            }

            return 0;
        }
        /// <summary>
        /// Returns the details of one encontro. A result with no rows gives the EncontroDetalhe
        /// built by its parameterless constructor rather than null, so a null check cannot tell a
        /// caller that the id was not found.
        /// </summary>
        public EncontroDetalhe encotro_detalhe(long id_encontro)
        {
            try
            {
                EncontroDetalhe model = new EncontroDetalhe();
                DataTable dt = get_encontro(id_encontro);
                if (dt.Rows.Count > 0)
                {
                    model = EncontroDetalhe.CreateEncontro(dt);
                }
                return model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs DETALHE with id_encontro as its only parameter, clearing the DB parameters first
        /// like the other readers.
        /// </summary>
        private DataTable get_encontro(long id_encontro)
        {
            try
            {
                string procedure = "PCK_POR_ENCONTRO.DETALHE";
                DB.ParameterClear();
                DB.ParameterAdd("id_encontro", id_encontro);
                return this.ExecuteProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Lists the students invited to an encontro with their responses, or returns the empty
        /// list created here when the procedure returns no rows.
        /// </summary>
        public List<EncontroInvitarRespond> listar_aluno(long id_encontro)
        {
            try
            {
                List<EncontroInvitarRespond> model = new List<EncontroInvitarRespond>();
                DataTable dt = get_alunos(id_encontro);
                if (dt.Rows.Count > 0)
                {
                    model = EncontroInvitarRespond.Create(dt);
                }
                return model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs ALUNO_RESPOND with id_encontro as its only parameter after clearing the DB
        /// parameters, and returns the raw table for listar_aluno to map.
        /// </summary>
        private DataTable get_alunos(long id_encontro)
        {
            try
            {
                string procedure = "PCK_POR_ENCONTRO.ALUNO_RESPOND";
                DB.ParameterClear();
                DB.ParameterAdd("id_encontro", id_encontro);
                return this.ExecuteProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

    }
}
