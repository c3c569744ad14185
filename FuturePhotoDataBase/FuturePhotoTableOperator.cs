/*
 * Keeps one shared in-memory list of photo records in step with that local database, and offers
 * lookup by name, insert, delete by name and update. The single instance creates the database on
 * first run, or otherwise fills Items from its rows. After that, lookups read only Items, not the
 * database. Each change goes to both Items and the context, and failures come back as false
 * instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FuturePhotoEntity;

namespace FuturePhotoDataBase
{
    public class FuturePhotoTableOperator
    {
        private FuturePhotoDataContext _DB;
        private static FuturePhotoTableOperator _Instance;
        public FuturePhotoDataContext DB
        {
            get
            {
                return this._DB;
            }
            set
            {
                this._DB = value;
            }
        }

        #region operation instance generate
        /// <summary>
        /// Created on the first call and reused afterwards, so every caller shares the same context
        /// and Items.
        /// </summary>
        public static FuturePhotoTableOperator GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new FuturePhotoTableOperator();
            }
            return _Instance;
        }
        /// <summary>
        /// Cleared by the first SelectData() call, so later calls do not add the rows to Items
        /// again.
        /// </summary>
        private bool IsNotLoadedFromDB = true;
        private FuturePhotoTableOperator()
        {
            Items = new ObservableCollection<FuturePhotoTable>();
            _DB = new FuturePhotoDataContext();
            if (!_DB.DatabaseExists())
            {
                _DB.CreateDatabase();
                // A new database has no rows, so loading is skipped here and the flag stays true.
                return;
            }
            this.SelectData();
        }
        #endregion operation instance generate

        public ObservableCollection<FuturePhotoTable> Items
        {
            get;
            private set;
        }
        public IList<FuturePhotoTable> ItemsForDisplay
        {
            get;
            set;
        }

        /* query */
        public void SelectData()
        {
            /* loaded from the database only once */
            if (IsNotLoadedFromDB)
            {
                if (_DB.DatabaseExists())
                {
                    foreach (var item in _DB.Rows)
                    {
                        Items.Add(item);
                    }
                }
            }
            // Cleared even when no database existed, so no later call reads the table.
            IsNotLoadedFromDB = false;
        }
        public FuturePhotoTable SelectData(string name)
        {
            // Searches Items only; if several records share a name, the first in list order is
            // returned, and null if none match.
            var query = from item in Items where item.Name == name select item;
            if (query.ToList().Count > 0)
            {
                return query.First();
            }
            return null;
        }
        /* save */
        public bool SaveData(FuturePhotoTable table)
        {
            try
            {
                // Added before submitting so the catch block below can undo both the list entry
                // and the pending insert.
                Items.Add(table);
                _DB.Rows.InsertOnSubmit(table);
                _DB.SubmitChanges();
            }
            catch
            {
                // A record that was not saved leaves the list, and its insert is taken back.
                Items.Remove(table);
                _DB.Rows.DeleteOnSubmit(table);
                return false;
            }
            return true;
        }
        /* delete */
        public bool DeleteData(string name)
        {
            try
            {
                // With no database present nothing is deleted, yet true is returned.
                if(_DB.DatabaseExists())
                {
                    var item = SelectData(name);
                    if (item != null)
                    {
                        _DB.Rows.DeleteOnSubmit(item);
                        _DB.SubmitChanges();
                        // Removed from Items only after SubmitChanges succeeds, so a failed submit
                        // leaves the list unchanged.
                        Items.Remove(item);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /* update, source is matched by its index */
        public bool UpdateData(FuturePhotoTable source, FuturePhotoTable dest)
        {
            try
            {
                // Only the first item whose Index equals source.Index is changed; if none matches,
                // the database step below still runs.
                var items = from item in Items where item.Index == source.Index select item;
                foreach (var item in items)
                {
                    item.Name = dest.Name;
                    item.CreateDateTime = dest.CreateDateTime;
                    item.ImgNumber = dest.ImgNumber;
                    break;
                }

                var original = _DB.Rows.GetOriginalEntityState(source);
                original.Name = dest.Name;
                original.CreateDateTime = dest.CreateDateTime;
                original.ImgNumber = dest.ImgNumber;

                // An exception in the lookup, the assignments or the submit returns false, and
                // changes already made to the Items entry stay.
                _DB.SubmitChanges();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
