/*
 * Declares the callback signatures used to report finished work, along with the argument objects
 * they carry. The three single-result delegates share WorkDoneEventsArgs, which holds a string
 * result. The comment-list delegate carries AllCommentDoneEventsArgs, which holds a collection of
 * CommentItem.
 */
using FuturePhotoEntity;
using System;
using System.Collections.ObjectModel;

namespace FuturePhotoCommon
{
    public class Events
    {
        public delegate void WorkDoneEvent(object sender, WorkDoneEventsArgs e);
        public delegate void ImageDownloadDoneEvent(object sender, WorkDoneEventsArgs e);
        public delegate void PostCommentDoneEvent(object sender, WorkDoneEventsArgs e);

        public delegate void AllCommentDoneEvent(object sender, AllCommentDoneEventsArgs e);
    }
    public class WorkDoneEventsArgs : EventArgs
    {
        public bool isSuccess;
        public string result;
        public string name;
        public string number;

        /// <summary>
        /// The parameterless constructor leaves every field at its default (false and null), so
        /// handlers must allow for null strings unless the caller fills the public fields
        /// afterwards.
        /// </summary>
        public WorkDoneEventsArgs() { }
        public WorkDoneEventsArgs(bool isSuccess, string result, string name, string number)
        {
            this.isSuccess = isSuccess;
            this.result = result;
            this.name = name;
            this.number = number;
        }
    }

    public class AllCommentDoneEventsArgs : EventArgs
    {
        public bool isSuccess;
        public ObservableCollection<CommentItem> result;
        public string name;
        public string number;

        public AllCommentDoneEventsArgs() { }
        public AllCommentDoneEventsArgs(bool isSuccess, ObservableCollection<CommentItem> result, string name, string number)
        {
            this.isSuccess = isSuccess;
            this.result = result;
            this.name = name;
            this.number = number;
        }
    }
}
