// Stand-in for SQL Server (not the product): a DbProviderFactory whose connections and commands
// hand on to MariaDB through MySql.Data. Registered under system.data/DbProviderFactories.
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace SqlServerStandIn
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlServerCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new MySqlParameter();
        }
    }
}
