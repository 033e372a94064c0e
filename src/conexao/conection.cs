using System.Configuration;
using System.Data.Common;

namespace ralvelin.com.conexao
{
    /// <summary>
    /// Opens the data layer on a connection string of the host's config: its providerName picks
    /// the ADO.NET provider through DbProviderFactories.
    /// </summary>
    public class conection
    {
        public conection_i getconection(string name)
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[name];
            if (cs == null)
            {
                throw new ConfigurationErrorsException("Connection string " + name + " not found");
            }
            return new conection_i(DbProviderFactories.GetFactory(cs.ProviderName), cs.ConnectionString);
        }
    }
}
