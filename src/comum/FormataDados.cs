using System;
using System.Data;
using System.Globalization;

namespace fentera.comum
{
    /// <summary>
    /// Reads typed values from data rows (DBNull gives null) and parses the portal's dd/MM/yyyy
    /// dates.
    /// </summary>
    public static class FormataDados
    {
        /// <summary>
        /// dd/MM/yyyy text to a date; empty or invalid text gives null.
        /// </summary>
        public static DateTime? getDate(string data)
        {
            DateTime d;
            if (DateTime.TryParseExact((data ?? "").Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                return d;
            }
            return null;
        }

        /// <summary>
        /// The column's date as dd/MM/yyyy text, or null.
        /// </summary>
        public static string getDBDateString(DataRow dr, string coluna)
        {
            DateTime? d = getDBDate(dr, coluna);
            return d.HasValue ? d.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : null;
        }

        public static string getDBString(DataRow dr, string coluna)
        {
            return dr[coluna] == DBNull.Value ? null : Convert.ToString(dr[coluna], CultureInfo.InvariantCulture);
        }

        public static long? getDBInt64(DataRow dr, string coluna)
        {
            return dr[coluna] == DBNull.Value ? (long?)null : Convert.ToInt64(dr[coluna], CultureInfo.InvariantCulture);
        }

        public static DateTime? getDBDate(DataRow dr, string coluna)
        {
            return dr[coluna] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr[coluna], CultureInfo.InvariantCulture);
        }

        public static double? getDBDouble(DataRow dr, string coluna)
        {
            return dr[coluna] == DBNull.Value ? (double?)null : Convert.ToDouble(dr[coluna], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The digits of a CPF or CNPJ as a number; text without digits gives null.
        /// </summary>
        public static long? getCnpjCpf(string texto)
        {
            string digitos = "";
            foreach (char c in texto ?? "")
            {
                if (char.IsDigit(c)) digitos += c;
            }
            return digitos.Length == 0 ? (long?)null : long.Parse(digitos);
        }
    }
}
