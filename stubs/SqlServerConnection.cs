// Stand-in for SQL Server (not the product): a connection on MariaDB through MySql.Data; the
// connection string is MySql.Data's.
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace SqlServerStandIn
{
    public sealed class SqlServerConnection : DbConnection
    {
        internal readonly MySqlConnection inner = new MySqlConnection();

        public override string ConnectionString
        {
            get { return inner.ConnectionString; }
            set { inner.ConnectionString = value; }
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            inner.Open();
        }

        public override void Close()
        {
            inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // An Unspecified isolation level becomes RepeatableRead in this stub, unlike SQL
            // Server, whose default is ReadCommitted.
            return inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.RepeatableRead : isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand() { Connection = this };
        }
    }
}
