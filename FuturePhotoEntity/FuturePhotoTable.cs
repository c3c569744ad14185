/*
 * A search-history row mapped with LINQ to SQL attributes: a searched name, when it was searched
 * and its photo number, keyed by a database-generated index.
 */
using System;
using System.Data.Linq.Mapping;

namespace FuturePhotoEntity
{
    /// <summary>
    /// 历史记录：查过的名字和它的未来照编号
    /// </summary>
    [Table]
    public class FuturePhotoTable
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int Index { get; set; }

        [Column]
        public string Name { get; set; }

        [Column]
        public DateTime CreateDateTime { get; set; }

        [Column]
        public string ImgNumber { get; set; }
    }
}
