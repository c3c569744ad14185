/*
 * LINQ to SQL context for a local database file in isolated storage, exposing its one table of
 * photo records as Rows.
 */
using FuturePhotoEntity;
using System.Data.Linq;

namespace FuturePhotoDataBase
{
    /// <summary>
    /// FuturePhoto DB context
    /// </summary>
    public class FuturePhotoDataContext : DataContext
    {
        public const string ConnectionStr = "Data Source=isostore:/FuturePhotoDB.sdf";
        public Table<FuturePhotoTable> Rows;

        public FuturePhotoDataContext() : base(ConnectionStr) { }
    }
}
