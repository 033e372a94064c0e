using System;
using System.Configuration;
using System.Data;
using System.Threading;
using MySql.Data.MySqlClient;
using ralvelin.com.conexao;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fentera.Tests
{
    /// <summary>
    /// Plain SQL on the portal database and the site's, for the rows a test makes, and ids no other test uses.
    /// </summary>
    internal static class Banco
    {
        // Ids go up in steps of 1000 (and fit in an int), so the ids that MariaDB gives the rows
        // a save adds, just above the highest id in their table, are not handed out here.
        private static long ultimo = DateTime.Now.Ticks / 10000000 % 100000 * 10000;

        public static long novoId()
        {
            return Interlocked.Add(ref ultimo, 1000);
        }

        public static DataTable sql(string texto)
        {
            return new conection().getconection("FENTERA").ExecuteQuery(texto);
        }

        /// <summary>
        /// Plain SQL on the school site's database.
        /// </summary>
        public static void site(string texto)
        {
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["DBSITE"].ConnectionString))
            {
                con.Open();
                new MySqlCommand(texto, con).ExecuteNonQuery();
            }
        }
    }
}
