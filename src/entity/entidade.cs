/*
 * Builds entity objects from ADO.NET rows by reflection. Create(DataRow) sets each writable
 * property that has a column of the same name, passing the value through the valor converter
 * first. The DataTable overloads reuse it, either for the first row or for every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace fentera.entity
{
    /// <summary>
    /// Fills an entity's properties from the columns of the same name; a column the entity lacks,
    /// and a property with no column, are skipped. Create of a table without rows gives null.
    /// </summary>
    [Serializable]
    public abstract class entidade<T> where T : entidade<T>, new()
    {
        public static T Create(DataTable dt)
        {
            // Only the first row is read, and any further rows are ignored.
            return (dt == null || dt.Rows.Count == 0) ? null : Create(dt.Rows[0]);
        }

        public static T Create(DataRow dr)
        {
            T item = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                // DBNull is skipped, so a nullable property stays null and a plain bool keeps
                // false.
                if (p.CanWrite && dr.Table.Columns.Contains(p.Name) && dr[p.Name] != DBNull.Value)
                {
                    // A failed conversion throws out of Create, so one bad cell fails the whole
                    // row.
                    p.SetValue(item, valor(dr[p.Name], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                }
            }
            return item;
        }

        public static List<T> CreateList(DataTable dt)
        {
            List<T> lista = new List<T>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows map in table order, and a null table yields an empty list.
                    lista.Add(Create(dr));
                }
            }
            return lista;
        }

        private static object valor(object v, Type tipo)
        {
            if (tipo == typeof(bool) && v is string)
            {
                // The text is trimmed and upper-cased before comparing, so " s " gives true while
                // "N", "0" or any other text gives false.
                string s = ((string)v).Trim().ToUpperInvariant();
                return s == "1" || s == "S" || s == "TRUE";
            }
            if (tipo.IsEnum)
            {
                return Enum.ToObject(tipo, v);
            }
            // Other values go through Convert with invariant culture: for example, an int 1 into a
            // bool gives true.
            return Convert.ChangeType(v, tipo, CultureInfo.InvariantCulture);
        }
    }
}
