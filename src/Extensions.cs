/*
 * Turns an object into a DataSet for the report layouts: one table, named after the type, with a
 * single row of its scalar public properties, and one table per list property, named after that
 * property, with a row for each element's scalar public properties.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Erp
{
    public static class Extensions
    {
        /// <summary>
        /// A null object gives a DataSet with no tables. The main table takes its name and columns
        /// from the static type T; AddRow reads the runtime type but fills only the existing
        /// columns, so properties that only a subtype adds are dropped.
        /// </summary>
        public static DataSet ToDataSet<T>(T obj)
        {
            DataSet ds = new DataSet();
            if (obj == null) return ds;
            DataTable main = NewTable(typeof(T).Name, typeof(T));
            AddRow(main, obj);
            ds.Tables.Add(main);
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Strings are enumerable as characters and are skipped, as are non-enumerables and
                // non-generic collections, which include arrays. The first generic argument gives
                // the element type, so a List<AltHesap> property yields columns id through
                // tutarDoviz.
                if (p.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(p.PropertyType) || !p.PropertyType.IsGenericType)
                    continue;
                Type itemType = p.PropertyType.GetGenericArguments()[0];
                DataTable dt = NewTable(p.Name, itemType);
                // A null list still leaves an empty table with its columns in the set.
                if (p.GetValue(obj) is IEnumerable list)
                    foreach (object item in list) AddRow(dt, item);
                ds.Tables.Add(dt);
            }
            return ds;
        }

        static PropertyInfo[] Scalars(Type type)
        {
            // Indexers are excluded because GetValue without index arguments would throw on them.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && ScalarType(p.PropertyType) != null).ToArray();
        }

        static Type ScalarType(Type type)
        {
            // Nullable types are unwrapped, so an int? column is typed int and its nulls become
            // DBNull. Types such as Guid or TimeSpan are neither primitive nor listed, so they get
            // no column.
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) ? t : null;
        }

        static DataTable NewTable(string name, Type type)
        {
            DataTable dt = new DataTable(name);
            foreach (PropertyInfo p in Scalars(type))
                dt.Columns.Add(p.Name, ScalarType(p.PropertyType));
            return dt;
        }

        static void AddRow(DataTable dt, object item)
        {
            if (item == null) return;
            DataRow row = dt.NewRow();
            foreach (PropertyInfo p in Scalars(item.GetType()))
                if (dt.Columns.Contains(p.Name)) row[p.Name] = p.GetValue(item) ?? DBNull.Value;
            dt.Rows.Add(row);
        }
    }
}
