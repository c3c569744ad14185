/*
 * Keeps one lazily created instance that holds a display collection of comments. SetComments only
 * passes the number to Helper.GetComment, which starts a network fetch, and does not fill
 * ItemsForDisplay itself.
 */
using FuturePhotoEntity;
using System.Collections.ObjectModel;

namespace FuturePhotoLibrary
{
    public class CommentHelper
    {
        private static CommentHelper _ch;
        public ObservableCollection<CommentItem> ItemsForDisplay { get; set; }
        private CommentHelper()
        { }

        public static CommentHelper GetInstance()
        {
            if (_ch == null)
            {
                _ch = new CommentHelper();
            }
            return _ch;
        }

        public void SetComments(string number)
        {
            Helper.GetComment(number);
        }


    }
}
