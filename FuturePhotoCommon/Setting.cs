/*
 * Holds URL templates whose numbered placeholders are filled by string.Format, plus the image
 * folder name that matches the picture path segment.
 */
namespace FuturePhotoCommon
{
    public class Setting
    {
        public readonly static string API_GetFileNameURL = "http://photos.example/android.php?name={0}";
        public readonly static string API_GetPictureFileURL = "http://photos.example/ximages/{0}.jpg";
        public readonly static string DIR_Img = "ximages";

        public readonly static string API_GetAllCommentURL = "http://photos.example/androidAllComment.php?number={0}";
        /// <summary>
        /// Takes three arguments in order: name, comment, then url.
        /// </summary>
        public readonly static string API_PostCommentURL = "http://photos.example/androidComment.php?name={0}&comment={1}&url={2}";
    }
}
