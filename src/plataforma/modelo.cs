using System.Data;
using System.Reflection;
using ralvelin.com.conexao;

namespace ralvelin.plataforma.comum.models
{
    /// <summary>
    /// A stored procedure as a class: Execute runs the procedure of the class's name, with one
    /// parameter P_NAME for each public property, in a transaction of its own.
    /// </summary>
    public abstract class procedure_model
    {
        private readonly string conexao;

        protected procedure_model(string conexao)
        {
            this.conexao = conexao;
        }

        public long Execute()
        {
            conection_i DB = new conection().getconection(conexao);
            DB.ParameterClear();
            foreach (PropertyInfo p in GetType().GetProperties())
            {
                DB.ParameterAdd("P_" + p.Name, p.GetValue(this, null));
            }
            DB.BeginTransaction();
            try
            {
                long retorno = DB.ExecuteProcedure(GetType().Name);
                DB.CommitTransaction();
                return retorno;
            }
            finally
            {
                DB.CloseConection();
            }
        }
    }

    /// <summary>
    /// A table as a class: getFirst reads the first row of the table of the class's name.
    /// </summary>
    public abstract class table_model<T> where T : table_model<T>, new()
    {
        private readonly string conexao;

        protected table_model(string conexao)
        {
            this.conexao = conexao;
        }

        /// <summary>
        /// The first row, or a new object with its default values when the table is empty.
        /// </summary>
        public T getFirst()
        {
            dbquery q = new dbquery();
            q.TabelaAdd(typeof(T).Name);
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                q.Campo_Add(p.Name);
            }
            DataTable dt = new conection().getconection(conexao).ExecuteQuery(q);
            T item = new T();
            if (dt.Rows.Count > 0)
            {
                foreach (PropertyInfo p in typeof(T).GetProperties())
                {
                    p.SetValue(item, System.Convert.ChangeType(dt.Rows[0][p.Name], p.PropertyType), null);
                }
            }
            return item;
        }
    }
}
