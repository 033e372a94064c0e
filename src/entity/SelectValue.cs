using System;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class SelectValue
    {
        public string value { get; set; }
        public string text { get; set; }

        /// <summary>
        /// One option a row, value and text taken from the named columns.
        /// </summary>
        public static WISESelect CreateList(DataTable dt, string colunaValor, string colunaTexto)
        {
            WISESelect lista = new WISESelect();
            foreach (DataRow dr in dt.Rows)
            {
                lista.Add(new SelectValue() { value = Convert.ToString(dr[colunaValor]), text = Convert.ToString(dr[colunaTexto]) });
            }
            return lista;
        }
    }
}
