/*
 * Base class for the business classes, with TRACE defined so the Trace calls in write_log are
 * compiled into this file. Each instance gets its own connection object for the "FENTERA" setting
 * when it is constructed. It keeps the session given through setsessao and exposes that session's
 * passport and domain ids to subclasses. Subclasses fill DB's parameters and then call one of the
 * Execute wrappers, and each wrapper runs one statement in its own transaction and closes the
 * connection afterwards.
 */
#define TRACE
using System;
using ralvelin.com.conexao;

namespace fentera.negocio
{
    [Serializable]
    public class BaseNegocio
    {
        protected const int Q_ITEM_POR_PAG = 100;
        protected const string BASECON = "FENTERA";
        /// <summary>
        /// Shared by every query a subclass builds, so each query clears the parameters before it
        /// adds its own.
        /// </summary>
        protected conection_i DB;
        /// <summary>
        /// Null until setsessao is called; id_passaporte and id_dominio dereference it, so they
        /// throw NullReferenceException before then.
        /// </summary>
        protected fentera.entity.tb_seg_sessao sessao;
        protected const int Q_ITEM_POR_PAG_APP = 10;

        public string id_passaporte
        {
            get { return sessao.ID_PASSAPORTE; }
        }

        public long id_dominio
        {
            get { return (long)sessao.ID_DOMINIO; }
        }

        /// <summary>
        /// Writes the source and local time, then the message, then the full exception text as
        /// three error entries; the empty catch stops a logging failure from replacing the
        /// exception being reported.
        /// </summary>
        public void write_log(Exception ex)
        {
            try
            {
                System.Diagnostics.Trace.TraceError("[ " + ex.Source + " - " + DateTime.Now.ToString() + " ]");
                System.Diagnostics.Trace.TraceError(ex.Message);
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
            catch { }
        }

        public BaseNegocio()
        {
            DB = new conection().getconection(BASECON);
        }

        public void setsessao(fentera.entity.tb_seg_sessao _tb_seg_sessao)
        {
            sessao = _tb_seg_sessao;
        }

        /// <summary>
        /// Runs the statement named by strSQL inside a transaction, using the parameters already on
        /// DB. It commits on success, and on any exception it rolls back and rethrows; the
        /// connection is closed in either case. The DataTable and int variants below follow the
        /// same steps around the matching DB call.
        /// </summary>
        protected long ExecuteProcedure(string strSQL)
        {
            long retorno = 0;
            DB.BeginTransaction();

            try
            {
                retorno = DB.ExecuteProcedure(strSQL);
                DB.CommitTransaction();
            }
            catch (Exception ex)
            {
                DB.RollbackTransaction();
                throw ex;
            }
            finally
            {
                DB.CloseConection();
            }
            return retorno;
        }

        protected System.Data.DataTable ExecuteProcedureDT(string strSQL)
        {
            System.Data.DataTable retorno = default(System.Data.DataTable);

            DB.BeginTransaction();

            try
            {
                retorno = DB.ExecuteProcedureDT(strSQL);
                DB.CommitTransaction();
            }
            catch (Exception ex)
            {
                DB.RollbackTransaction();
                throw ex;
            }
            finally
            {
                DB.CloseConection();
            }
            return retorno;
        }

        protected System.Data.DataTable ExecuteProc(string strSQL)
        {
            System.Data.DataTable retorno = default(System.Data.DataTable);

            DB.BeginTransaction();

            try
            {
                retorno = DB.ExecuteProc(strSQL);
                DB.CommitTransaction();
            }
            catch (Exception ex)
            {
                DB.RollbackTransaction();
                throw ex;
            }
            finally
            {
                DB.CloseConection();
            }
            return retorno;
        }

        protected int ExecuteNonQueryProc(string strSQL)
        {
            int retorno = 0;

            DB.BeginTransaction();

            try
            {
                retorno = DB.ExecuteNonQueryProc(strSQL);
                DB.CommitTransaction();
            }
            catch (Exception ex)
            {
                DB.RollbackTransaction();
                throw ex;
            }
            finally
            {
                DB.CloseConection();
            }
            return retorno;
        }

        protected System.Data.DataTable ExecuteProcSQL(string strSQL)
        {
            System.Data.DataTable retorno = default(System.Data.DataTable);            

            DB.BeginTransaction();

            try
            {
                retorno = DB.ExecuteProcSQL(strSQL);
                DB.CommitTransaction();
            }
            catch (Exception ex)
            {
                DB.RollbackTransaction();
                throw ex;
            }
            finally
            {
                DB.CloseConection();
            }

            return retorno;
        }
    }
}
