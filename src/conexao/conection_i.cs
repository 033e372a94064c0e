/*
 * Wraps one ADO.NET connection made by a provider factory, together with a parameter list that is
 * shared by every call until ParameterClear runs. Queries and procedures build their command
 * through Command, which opens the connection and attaches the current transaction, and most of
 * them read the result through Fill into a DataTable. A procedure gets every stored parameter,
 * while a dbquery gets only the values its SQL uses, renamed p0, p1 and so on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace ralvelin.com.conexao
{
    /// <summary>
    /// One connection with its parameter list. A transaction keeps the connection open until
    /// CommitTransaction or RollbackTransaction; without one, each call opens and closes it.
    /// Parameter names are trimmed and lose a leading @; a name added twice is sent twice to a
    /// procedure, and a dbquery takes the last value.
    /// </summary>
    public class conection_i
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;
        /// <summary>
        /// Created on the first Open and then reused; CloseConection sets it back to null, so the
        /// next call creates a new one.
        /// </summary>
        private DbConnection con;
        /// <summary>
        /// Non-null only between BeginTransaction and commit or rollback; Command attaches it to
        /// each command, and Fill and ExecuteNonQueryProc check it to decide whether to close.
        /// </summary>
        private DbTransaction tran;
        /// <summary>
        /// Kept across calls, so values added for one call are sent again on the next unless
        /// ParameterClear runs between them.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> parametros = new List<KeyValuePair<string, object>>();

        public conection_i(DbProviderFactory factory, string connectionString)
        {
            this.factory = factory;
            this.connectionString = connectionString;
        }

        public void ParameterClear()
        {
            parametros.Clear();
        }

        public void ParameterAdd(string name, object value)
        {
            // For example, " @ID_BLOG" is stored as "ID_BLOG" and Parameter adds the @ back when
            // the command is built; a null name throws here.
            parametros.Add(new KeyValuePair<string, object>(name.Trim().TrimStart('@'), value));
        }

        public void BeginTransaction()
        {
            Open();
            // Opens first so the transaction has a live connection; every later command up to
            // commit or rollback runs on it and leaves it open.
            tran = con.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (tran != null)
            {
                tran.Commit();
                // Commit does not close the connection: it stays open until the next call outside
                // a transaction, through Fill or ExecuteNonQueryProc, or until CloseConection.
                tran = null;
            }
        }

        public void RollbackTransaction()
        {
            if (tran != null)
            {
                // A provider error during rollback is swallowed, so CloseConection can still go on
                // to close the connection.
                try { tran.Rollback(); } catch (DbException) { }
                tran = null;
            }
        }

        public void CloseConection()
        {
            // Rolls back an open transaction first, so closing never leaves work uncommitted on
            // the connection.
            RollbackTransaction();
            if (con != null)
            {
                con.Close();
                con = null;
            }
        }

        public DataTable ExecuteQuery(string strSQL)
        {
            return Fill(Command(strSQL, CommandType.Text));
        }

        public DataTable ExecuteQuery(dbquery query)
        {
            // Copies the shared list into a case-insensitive map, so a filter key
            // "TB_BLOG.ID_BLOG" matches a parameter added as "tb_blog.ID_BLOG".
            Dictionary<string, object> valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> p in parametros)
            {
                valores[p.Key] = p.Value;
            }
            Dictionary<string, object> usados = new Dictionary<string, object>();
            // montar puts into usados only the values its filters and paging used, and those, not
            // the stored list, become the command's parameters.
            DbCommand cmd = Command(query.montar(valores, usados), CommandType.Text);
            foreach (KeyValuePair<string, object> p in usados)
            {
                cmd.Parameters.Add(Parameter(p.Key, p.Value));
            }
            return Fill(cmd);
        }

        /// <summary>
        /// Gives back the procedure's first value (the new or changed id), 0 where there is none.
        /// </summary>
        public long ExecuteProcedure(string strSQL)
        {
            DataTable dt = ExecuteProcedureDT(strSQL);
            // Reads only row 0, column 0; a first cell that cannot be converted to a number makes
            // Convert.ToInt64 throw.
            if (dt.Rows.Count == 0 || dt.Columns.Count == 0 || dt.Rows[0][0] == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        public DataTable ExecuteProcedureDT(string strSQL)
        {
            return Fill(Procedure(strSQL));
        }

        public DataTable ExecuteProc(string strSQL)
        {
            return Fill(Procedure(strSQL));
        }

        public DataTable ExecuteProcSQL(string strSQL)
        {
            return Fill(Procedure(strSQL));
        }

        public int ExecuteNonQueryProc(string strSQL)
        {
            DbCommand cmd = Procedure(strSQL);
            // Decided before executing, so a command that runs inside a transaction leaves the
            // connection open for the next one.
            bool fechar = tran == null;
            try
            {
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (fechar) CloseConection();
            }
        }

        private DbCommand Procedure(string name)
        {
            DbCommand cmd = Command(name, CommandType.StoredProcedure);
            foreach (KeyValuePair<string, object> p in parametros)
            {
                cmd.Parameters.Add(Parameter(p.Key, p.Value));
            }
            return cmd;
        }

        private DbParameter Parameter(string name, object value)
        {
            DbParameter p = factory.CreateParameter();
            p.ParameterName = "@" + name;
            // A null value is sent as DBNull.Value.
            p.Value = value ?? DBNull.Value;
            return p;
        }

        private void Open()
        {
            if (con == null)
            {
                con = factory.CreateConnection();
                con.ConnectionString = connectionString;
            }
            // Also reopens a connection object that still exists but is not open.
            if (con.State != ConnectionState.Open)
            {
                con.Open();
            }
        }

        private DbCommand Command(string text, CommandType type)
        {
            Open();
            DbCommand cmd = con.CreateCommand();
            cmd.CommandText = text;
            cmd.CommandType = type;
            cmd.Transaction = tran;
            return cmd;
        }

        private DataTable Fill(DbCommand cmd)
        {
            bool fechar = tran == null;
            try
            {
                DataTable dt = new DataTable();
                // The reader is disposed before the finally block can close the connection.
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    // Putting the table in a DataSet with EnforceConstraints off means constraints
                    // inferred from the reader's schema are not enforced while Load runs.
                    DataSet ds = new DataSet() { EnforceConstraints = false };
                    ds.Tables.Add(dt);
                    dt.Load(dr);
                }
                return dt;
            }
            finally
            {
                if (fechar) CloseConection();
            }
        }
    }
}
