// Stand-in for SQL Server (not the product): a command that runs on MariaDB through MySql.Data.
// Text commands get the T-SQL constructs of the portal's given SQL rewritten (TOP, CONVERT to
// text, ISNULL, GETDATE, + joining strings, [dbo].[name]); a stored procedure is called under its
// full name with the command's parameters bound to the routine's declared parameters by name, and
// an unknown, missing or repeated name is an error, as on SQL Server.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace SqlServerStandIn
{
    public sealed class SqlServerCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private SqlServerConnection connection;

        public override string CommandText { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlServerConnection)value;
                inner.Connection = connection == null ? null : connection.inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        /// <summary>
        /// Does nothing here, whereas SqlCommand.Prepare creates a prepared version of the command
        /// on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            // Returns a MySqlParameter, where SqlCommand gives a SqlParameter.
            return new MySqlParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            preparar();
            return inner.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            preparar();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            preparar();
            return inner.ExecuteScalar();
        }

        private void preparar()
        {
            inner.CommandType = CommandType.Text;
            // Unlike SqlCommand, the inner command always runs as text, even for StoredProcedure.
            // CommandText keeps the caller's T-SQL because only the inner copy is rewritten, and
            // this is redone on every execution.
            inner.CommandText = CommandType == CommandType.StoredProcedure ? chamada(CommandText) : reescrever(CommandText);
        }

        private static string nome(string parametro)
        {
            return parametro.Trim().TrimStart('@');
        }

        /// <summary>
        /// CALL of the routine with the command's parameters in the routine's declared order.
        /// </summary>
        private string chamada(string procedure)
        {
            string routine = Regex.Replace(procedure, @"^\s*(\[?dbo\]?\.)?", "", RegexOptions.IgnoreCase).Replace("[", "").Replace("]", "").Trim();

            List<string> declarados = new List<string>();
            bool existe = false;
            using (MySqlCommand cmd = new MySqlCommand(
                "SELECT p.PARAMETER_NAME FROM information_schema.ROUTINES r LEFT JOIN information_schema.PARAMETERS p" +
                " ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA AND p.SPECIFIC_NAME = r.ROUTINE_NAME" +
                " WHERE r.ROUTINE_SCHEMA = DATABASE() AND r.ROUTINE_TYPE = 'PROCEDURE' AND r.ROUTINE_NAME = @routine" +
                " ORDER BY p.ORDINAL_POSITION", inner.Connection, inner.Transaction))
            {
                cmd.Parameters.AddWithValue("@routine", routine);
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        existe = true;
                        if (!dr.IsDBNull(0)) declarados.Add(dr.GetString(0));
                    }
                }
            }
            if (!existe)
            {
                throw new InvalidOperationException("Could not find stored procedure '" + routine + "'.");
            }

            List<string> dados = inner.Parameters.Cast<MySqlParameter>().Select(p => nome(p.ParameterName)).ToList();
            foreach (string d in dados)
            {
                if (dados.Count(x => string.Equals(x, d, StringComparison.OrdinalIgnoreCase)) > 1)
                {
                    throw new InvalidOperationException("Procedure or function " + routine + " has parameter @" + d + " specified more than once.");
                }
                if (!declarados.Any(x => string.Equals(x, d, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("@" + d + " is not a parameter for procedure " + routine + ".");
                }
            }
            foreach (string d in declarados)
            {
                if (!dados.Any(x => string.Equals(x, d, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("Procedure or function '" + routine + "' expects parameter '@" + d + "', which was not supplied.");
                }
            }
            foreach (MySqlParameter p in inner.Parameters)
            {
                // Renames the caller's parameter objects in place to @name, whereas SqlCommand
                // leaves parameter names as given.
                p.ParameterName = "@" + nome(p.ParameterName);
            }
            return "CALL `" + routine + "`(" + string.Join(", ", declarados.Select(d => "@" + dados.First(x => string.Equals(x, d, StringComparison.OrdinalIgnoreCase)))) + ")";
        }

        /// <summary>
        /// The given T-SQL in MariaDB's dialect.
        /// </summary>
        public static string reescrever(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[(\w+)\]", "`$1`");
            sql = Regex.Replace(sql, @"CONVERT\s*\(\s*VARCHAR\s*(\(\s*\d+\s*\))?\s*,\s*([^,()]+?)\s*,\s*103\s*\)", "DATE_FORMAT($2, '%d/%m/%Y')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"CONVERT\s*\(\s*VARCHAR\s*(\(\s*\d+\s*\))?\s*,\s*([^,()]+?)\s*\)", "CAST($2 AS CHAR)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "NOW()", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"\bTOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = sql.Remove(top.Index, top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            }
            return concatenar(sql);
        }

        private static readonly Regex token = new Regex(@"'(?:[^']|'')*'|[A-Za-z_][\w.]*\s*\(|[A-Za-z_@`][\w.@`]*|\d+(?:\.\d+)?|\s+|.", RegexOptions.Singleline);

        /// <summary>
        /// Each chain of operands joined by + with a string literal among them becomes CONCAT(...).
        /// </summary>
        private static string concatenar(string sql)
        {
            List<string> operandos = new List<string>();
            int i = 0;
            while (i < sql.Length)
            {
                Match m = token.Match(sql, i);
                string t = m.Value;
                if (t.EndsWith("("))
                {
                    int nivel = 1, j = i + t.Length;
                    while (j < sql.Length && nivel > 0)
                    {
                        if (sql[j] == '(') nivel++;
                        else if (sql[j] == ')') nivel--;
                        j++;
                    }
                    t = sql.Substring(i, j - i);
                }
                operandos.Add(t);
                i += t.Length;
            }

            System.Text.StringBuilder saida = new System.Text.StringBuilder();
            for (int k = 0; k < operandos.Count; k++)
            {
                List<int> cadeia = new List<int>() { k };
                int n = k;
                while (true)
                {
                    int mais = proximo(operandos, n + 1);
                    if (mais < 0 || operandos[mais] != "+") break;
                    int direita = proximo(operandos, mais + 1);
                    if (direita < 0) break;
                    cadeia.Add(direita);
                    n = direita;
                }
                if (!string.IsNullOrWhiteSpace(operandos[k]) && cadeia.Count > 1 && cadeia.Any(c => operandos[c].StartsWith("'")))
                {
                    saida.Append("CONCAT(" + string.Join(", ", cadeia.Select(c => operandos[c])) + ")");
                    k = n;
                }
                else
                {
                    saida.Append(operandos[k]);
                }
            }
            return saida.ToString();
        }

        private static int proximo(List<string> operandos, int k)
        {
            while (k < operandos.Count && string.IsNullOrWhiteSpace(operandos[k])) k++;
            return k < operandos.Count ? k : -1;
        }
    }
}
