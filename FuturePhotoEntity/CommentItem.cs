/*
 * One comment on a photo: its id, author, text and time as plain values.
 */
namespace FuturePhotoEntity
{
    /// <summary>
    /// 一条评论
    /// </summary>
    public class CommentItem
    {
        public int ID { get; set; }
        public string User { get; set; }
        public string Comment { get; set; }
        public string Time { get; set; }
    }
}
