/*
 * Exercises the search history through DataBaseHelper and FuturePhotoTableOperator. It checks both
 * the objects they return and what a fresh data context reads from the file. The store is emptied
 * only once per test run, so each test uses its own names and photo numbers and finds rows by the
 * index that Add assigned.
 */
using System;
using System.Linq;
using FuturePhotoDataBase;
using FuturePhotoEntity;
using FuturePhotoLibrary;
using Xunit;

namespace FuturePhoto.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// A new context starts with no rows cached, so this reads the saved file and proves the
        /// change was submitted, not just made in memory.
        /// </summary>
        private static FuturePhotoTable Stored(int index)
        {
            return new FuturePhotoDataContext().Rows.SingleOrDefault(r => r.Index == index);
        }

        [Fact]
        public void AddedRowIsFoundAndReadBackFromTheFile()
        {
            FuturePhotoTable row = new FuturePhotoTable { Name = "张三", CreateDateTime = DateTime.Now, ImgNumber = "11" };

            Assert.True(DataBaseHelper.Add(row));

            // Get returns the very object that was added, not a copy.
            Assert.Same(row, DataBaseHelper.Get("张三"));
            Assert.Contains(row, DataBaseHelper.GetAll());
            Assert.Equal(("张三", "11"), (Stored(row.Index).Name, Stored(row.Index).ImgNumber));
        }

        [Fact]
        public void UpdateChangesOnlyTheRowWithThatIndex()
        {
            FuturePhotoTable first = new FuturePhotoTable { Name = "甲", CreateDateTime = DateTime.Now, ImgNumber = "21" };
            FuturePhotoTable second = new FuturePhotoTable { Name = "乙", CreateDateTime = DateTime.Now, ImgNumber = "22" };
            DataBaseHelper.Add(first);
            DataBaseHelper.Add(second);

            Assert.True(FuturePhotoTableOperator.GetInstance().UpdateData(second, new FuturePhotoTable { Name = "丙", CreateDateTime = second.CreateDateTime, ImgNumber = "23" }));

            Assert.Equal(("丙", "23"), (Stored(second.Index).Name, Stored(second.Index).ImgNumber));
            Assert.Equal(("甲", "21"), (Stored(first.Index).Name, Stored(first.Index).ImgNumber));
        }

        [Fact]
        public void DeleteRemovesTheRowAndRefusesBlankOrUnknownNames()
        {
            FuturePhotoTable row = new FuturePhotoTable { Name = "李四", CreateDateTime = DateTime.Now, ImgNumber = "31" };
            DataBaseHelper.Add(row);

            // A blank name and a name that was never added both give false.
            Assert.False(DataBaseHelper.Delete(" "));
            Assert.False(DataBaseHelper.Delete("无名"));
            Assert.True(DataBaseHelper.Delete("李四"));

            Assert.Null(DataBaseHelper.Get("李四"));
            Assert.Null(Stored(row.Index));
        }
    }
}
