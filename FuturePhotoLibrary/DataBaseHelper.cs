/*
 * Static pass-throughs to the FuturePhotoTableOperator singleton for saving, deleting, looking up
 * and listing FuturePhotoTable records. The private constructor keeps callers on the static
 * members.
 */
using FuturePhotoEntity;
using System.Collections.ObjectModel;
using FuturePhotoDataBase;

namespace FuturePhotoLibrary
{
    public class DataBaseHelper
    {
        private DataBaseHelper() { }

        /// <summary>
        /// 将一个对象插入数据库
        /// </summary>
        /// <param name="table"></param>
        public static bool Add(FuturePhotoTable table)
        {
            // Short-circuits so that a null table returns false and SaveData never receives null.
            return table != null && FuturePhotoTableOperator.GetInstance().SaveData(table);
        }

        /// <summary>
        /// 按照名称来删除一个数据库对象
        /// </summary>
        /// <param name="name"></param>
        public static bool Delete(string name)
        {
            // Null, empty or whitespace-only names are rejected as false before any delete is
            // tried.
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            return FuturePhotoTableOperator.GetInstance().DeleteData(name);
        }

        /// <summary>
        /// 按照名称查询数据库对象，获得一个对象（不存在返回null）
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static FuturePhotoTable Get(string name)
        {
            // Unlike Delete, the name is passed on unchecked, so a null or blank name reaches
            // SelectData.
            return FuturePhotoTableOperator.GetInstance().SelectData(name);
        }

        /// <summary>
        /// 获得数据库中所有的数据（没有返回null）
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<FuturePhotoTable> GetAll()
        {
            return FuturePhotoTableOperator.GetInstance().Items;
        }
    }
}
