// Stand-in for the phone's LINQ to SQL DataContext over SQL Server Compact, which .NET 10 lacks:
// only the members that FuturePhotoDataContext and FuturePhotoTableOperator call. The database is
// one XML file in the application's isolated storage, as "isostore:" means on the phone.
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Xml.Linq;

namespace System.Data.Linq
{
    public class DataContext
    {
        private const string IsoStore = "isostore:/";
        private readonly string _fileName;
        private readonly List<ITable> _tables = new List<ITable>();

        /// <summary>
        /// Takes "Data Source=isostore:/File.sdf" and fills the derived context's Table fields.
        /// </summary>
        public DataContext(string connection)
        {
            _fileName = connection.Substring(connection.IndexOf(IsoStore) + IsoStore.Length);
            foreach (FieldInfo field in GetType().GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    ITable table = (ITable)Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
                    field.SetValue(this, table);
                    _tables.Add(table);
                }
            }
        }

        public bool DatabaseExists()
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return iso.FileExists(_fileName);
            }
        }

        public void CreateDatabase()
        {
            Save(new XElement("Database"));
        }

        /// <summary>
        /// Applies the pending inserts and deletes of every table and writes all rows to the file.
        /// </summary>
        public void SubmitChanges()
        {
            XElement database = new XElement("Database");
            foreach (ITable table in _tables)
            {
                database.Add(table.Submit());
            }
            Save(database);
        }

        /// <summary>
        /// The stored element of one table, null when the file or the table is not there.
        /// </summary>
        internal XElement Load(string tableName)
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!iso.FileExists(_fileName))
                {
                    return null;
                }
                using (Stream stream = iso.OpenFile(_fileName, FileMode.Open))
                {
                    return XDocument.Load(stream).Root.Element(tableName);
                }
            }
        }

        private void Save(XElement database)
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = iso.CreateFile(_fileName))
            {
                database.Save(stream);
            }
        }
    }

    internal interface ITable
    {
        XElement Submit();
    }
}
