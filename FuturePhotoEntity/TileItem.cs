/*
 * Plain text values for one tile: its title, notification, message, group tag and image address as
 * a string.
 */
namespace FuturePhotoEntity
{
    /// <summary>
    /// 关于页面的一个磁贴
    /// </summary>
    public class TileItem
    {
        public string Title { get; set; }
        public string Notification { get; set; }
        public string Message { get; set; }
        public string GroupTag { get; set; }
        public string ImageUri { get; set; }
    }
}
