using System;
using System.Data;
using System.Threading;
using ralvelin.com.conexao;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fentera.Tests
{
    /// <summary>
    /// Plain SQL on the portal database, for the rows a test makes, and ids no other test uses.
    /// </summary>
    internal static class Banco
    {
        private static long ultimo = DateTime.Now.Ticks / 10000000 % 1000000 * 1000;

        public static long novoId()
        {
            return Interlocked.Increment(ref ultimo);
        }

        public static DataTable sql(string texto)
        {
            return new conection().getconection("FENTERA").ExecuteQuery(texto);
        }
    }
}
