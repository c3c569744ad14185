// Stand-in for the phone's LINQ to SQL Table<TEntity>: only the members that
// FuturePhotoTableOperator calls. Rows are read from the context's file once and kept, so the same
// row is the same object each time.
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace System.Data.Linq
{
    public sealed class Table<TEntity> : IEnumerable<TEntity>, ITable where TEntity : class
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<TEntity>), new XmlRootAttribute(typeof(TEntity).Name));
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo GeneratedColumn = typeof(TEntity).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ColumnAttribute>()?.IsDbGenerated == true);

        private readonly DataContext _context;
        private readonly List<TEntity> _inserts = new List<TEntity>();
        private readonly List<TEntity> _deletes = new List<TEntity>();
        private readonly Dictionary<TEntity, TEntity> _originals = new Dictionary<TEntity, TEntity>(ReferenceEqualityComparer.Instance);
        private List<TEntity> _rows;

        internal Table(DataContext context)
        {
            _context = context;
        }

        private List<TEntity> Rows
        {
            get
            {
                if (_rows == null)
                {
                    XElement stored = _context.Load(typeof(TEntity).Name);
                    _rows = stored == null ? new List<TEntity>() : (List<TEntity>)Serializer.Deserialize(stored.CreateReader());
                    KeepOriginals();
                }
                return _rows;
            }
        }

        public void InsertOnSubmit(TEntity entity)
        {
            _inserts.Add(entity);
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            // Any object is queued, attached or not. LINQ to SQL throws InvalidOperationException
            // when asked to delete an entity the table does not track, while this stub only queues
            // it and later removes nothing.
            _deletes.Add(entity);
        }

        /// <summary>
        /// A copy of the entity as last loaded or submitted; null for one this table does not track.
        /// </summary>
        public TEntity GetOriginalEntityState(TEntity entity)
        {
            return Rows.Contains(entity) ? Copy(_originals[entity]) : null;
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return Rows.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        XElement ITable.Submit()
        {
            List<TEntity> rows = Rows;
            foreach (TEntity entity in _inserts)
            {
                if (GeneratedColumn != null)
                {
                    // The new key is one more than the largest stored key, so after the row with
                    // the highest key is deleted, that key is handed out again; a SQL Server
                    // Compact identity column keeps counting instead.
                    GeneratedColumn.SetValue(entity, rows.Select(r => (int)GeneratedColumn.GetValue(r)).DefaultIfEmpty(0).Max() + 1);
                }
                rows.Add(entity);
            }
            rows.RemoveAll(r => _deletes.Contains(r));
            _inserts.Clear();
            _deletes.Clear();
            KeepOriginals();

            XDocument document = new XDocument();
            using (XmlWriter writer = document.CreateWriter())
            {
                Serializer.Serialize(writer, rows);
            }
            return document.Root;
        }

        private void KeepOriginals()
        {
            _originals.Clear();
            foreach (TEntity row in _rows)
            {
                _originals.Add(row, Copy(row));
            }
        }

        private static TEntity Copy(TEntity entity)
        {
            return (TEntity)CloneMethod.Invoke(entity, null);
        }
    }
}
