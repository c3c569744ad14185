/*
 * Wraps four lazily created WebClient instances, one per request kind, each wired to its own
 * completion handler when it is first created. Public methods start asynchronous requests for a
 * picture number by name, a comment list, a comment post and an image download. Results reach
 * callers only through the matching static events, whose args carry a success flag, a result or
 * message, a name and a picture number. The name comes from the shared static _name, while the
 * number travels as each request's user token. Cancelled requests raise no event.
 */
using System;
using System.Net;
using FuturePhotoCommon;
using System.Xml.Linq;
using FuturePhotoEntity;
using System.Collections.ObjectModel;
namespace FuturePhotoLibrary
{
    public class NetHelper
    {
        /// <summary>
        /// Set only by GetPictureNumber and copied into the args of every event, including comment
        /// and image events, so it holds the most recently requested name rather than one tied to
        /// the finishing request.
        /// </summary>
        private static string _name;
        /// <summary>
        /// One client per request kind, created on first access through the matching property
        /// below.
        /// </summary>
        private static WebClient wcNumber, wcAllComment, wcPostComment, wcImgFile;

        public static WebClient WcNumber
        {
            get
            {
                // The handler is attached only when the client is created, so repeated reads of
                // the property don't stack handlers and each completion runs its handler once.
                if (wcNumber == null)
                {
                    wcNumber = new WebClient();
                    wcNumber.DownloadStringCompleted += wcNumber_DownloadStringCompleted;
                    return wcNumber;
                }
                else
                {
                    return wcNumber;
                }
            }
        }

        public static WebClient WcAllComment
        {
            get
            {
                if (wcAllComment == null)
                {
                    wcAllComment = new WebClient();
                    wcAllComment.DownloadStringCompleted += wcAllComment_DownloadStringCompleted;
                    return wcAllComment;
                }
                else
                {
                    return wcAllComment;
                }
            }
        }

        public static WebClient WcPostComment
        {
            get
            {
                if (wcPostComment == null)
                {
                    wcPostComment = new WebClient();
                    wcPostComment.DownloadStringCompleted += wcPostComment_DownloadStringCompleted;
                    return wcPostComment;
                }
                else
                {
                    return wcPostComment;
                }
            }
        }
        public static WebClient WcImgFile
        {
            get
            {
                if (wcImgFile == null)
                {
                    wcImgFile = new WebClient();
                    // This client uses OpenRead, so its completion hands over a response stream
                    // rather than a string.
                    wcImgFile.OpenReadCompleted += wcImgFile_OpenReadCompleted;
                    return wcImgFile;
                }
                else
                {
                    return wcImgFile;
                }
            }
        }

        private NetHelper() { }

        #region 根据名字查询照片编号，并获得照片bitmap
        /// <summary>
        /// Raised by wcNumber_DownloadStringCompleted when a number lookup finishes, whether it
        /// succeeds or fails.
        /// </summary>
        public static event Events.WorkDoneEvent WorkDoneEvents;

        /// <summary>
        /// 按照名字获得照片编号，然后后续逻辑处理了。。。
        /// </summary>
        /// <param name="name"></param>
        public static void GetPictureNumber(string name)
        {
            // Stored before the request starts so the completion can report the name. A second
            // call overwrites it, and calling while WcNumber is still busy makes WebClient throw,
            // because one client runs one request at a time.
            _name = name;
            WcNumber.DownloadStringAsync(new Uri(Helper.GetPictureNumberUrlByName(_name)));
        }

        #endregion

        #region 查询所有留言
        /// <summary>
        /// Raised with the parsed comment list on success, or with a failure flag and a null list.
        /// </summary>
        public static event Events.AllCommentDoneEvent AllCommentDoneEvents;
        /// <summary>
        /// 获得这个编号的未来照所有评论
        /// </summary>
        /// <param name="number"></param>
        public static void GetComment(string number)
        {
            // The number goes with the request as its user token, so the completion reports it
            // even when requests of other kinds overlap.
            WcAllComment.DownloadStringAsync(new Uri(string.Format(Setting.API_GetAllCommentURL, number)), number);
        }
        #endregion

        #region 下载图像文件
        public static event Events.ImageDownloadDoneEvent ImageDownloadDoneEvents;

        /// <summary>
        /// 下载图像文件
        /// </summary>
        /// <param name="number"></param>
        public static void GetImgFile(string number)
        {
            // The number is both the URL argument and the user token. The completion handler uses
            // the token as the file name the image is saved under.
            WcImgFile.OpenReadAsync(new Uri(Helper.GetPictureUrlByNumber(number)), number);
        }
        #endregion


        #region 发送评论
        /// <summary>
        /// Reported with WorkDoneEventsArgs, the same args type that the number lookup uses.
        /// </summary>
        public static event Events.PostCommentDoneEvent PostCommentDoneEvents;
        /// <summary>
        /// 发送评论
        /// </summary>
        /// <param name="name"></param>
        /// <param name="comment"></param>
        /// <param name="number"></param>
        public static void PostComment(string name, string comment, string number)
        {
            // Name and comment are percent-encoded into the query. The number is inserted as it is
            // and also sent as the user token.
            WcPostComment.DownloadStringAsync(new Uri(string.Format(Setting.API_PostCommentURL, Helper.UrlEncode(name), Helper.UrlEncode(comment), number)), number);
        }
        #endregion



        #region 取消方法
        /// <summary>
        /// 取消获得评论
        /// </summary>
        public static void CancelGetComment()
        {
            // Only a running request is cancelled. Its completion then arrives with Cancelled set,
            // and the handler drops it without raising an event.
            if (wcAllComment != null && wcAllComment.IsBusy)
            {
                wcAllComment.CancelAsync();
            }
        }

        /// <summary>
        /// 取消发送评论
        /// </summary>
        public static void CancelPostComment()
        {
            // As with comments, a cancelled post completes silently, with no PostCommentDoneEvents
            // raised.
            if (wcPostComment != null && wcPostComment.IsBusy)
            {
                wcPostComment.CancelAsync();
            }
        }
        #endregion




        #region 下载事件

        #region 下载图片编号
        static void wcNumber_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // A cancelled lookup ends here with no event. There is no cancel method for this
            // client, but the check still guards the handler.
            if (!e.Cancelled)
            {
                if (e.Error != null)  //出现错误
                {
                    if (WorkDoneEvents != null)
                    {
                        // On a network error, the full exception text becomes the result instead
                        // of just its message, and the number is left empty.
                        WorkDoneEventsArgs args = new WorkDoneEventsArgs(false, e.Error.ToString(), _name, string.Empty);
                        WorkDoneEvents(e, args);
                    }
                }
                else if (string.IsNullOrWhiteSpace(e.Result))   //无法查询原因
                {
                    if (WorkDoneEvents != null)
                    {
                        // A blank response body counts as a failure and gets a fixed message
                        // asking the user to retry.
                        WorkDoneEventsArgs args = new WorkDoneEventsArgs(false, "非常抱歉，查找你的未来照时出现了错误，请重试。", _name, string.Empty);
                        WorkDoneEvents(e, args);
                    }
                }
                else   //正常
                {
                    if (WorkDoneEvents != null)
                    {
                        // The response body is taken as the picture number itself. It is formatted
                        // into the image URL for the result and also passed on as the number, so a
                        // body of 12345 gives API_GetPictureFileURL filled with 12345.
                        WorkDoneEventsArgs args = new WorkDoneEventsArgs(true, Helper.GetPictureUrlByNumber(e.Result), _name, e.Result);
                        WorkDoneEvents(e, args);
                    }
                }
            }
        }
        #endregion

        #region 获得所有评论
        /// <summary>
        /// 下载完成所有评论
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void wcAllComment_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)  //出现错误
                {
                    if (AllCommentDoneEvents != null)
                    {
                        // Errors and blank bodies are reported the same way, with a null list and
                        // an empty number, so subscribers cannot tell them apart.
                        AllCommentDoneEventsArgs args = new AllCommentDoneEventsArgs(false, null, _name, string.Empty);
                        AllCommentDoneEvents(e, args);
                    }
                }
                else if (string.IsNullOrWhiteSpace(e.Result))   //无法查询原因
                {
                    if (AllCommentDoneEvents != null)
                    {
                        AllCommentDoneEventsArgs args = new AllCommentDoneEventsArgs(false, null, _name, string.Empty);
                        AllCommentDoneEvents(e, args);
                    }
                }
                else   //正常
                {
                    if (AllCommentDoneEvents != null)
                    {
                        AllCommentDoneEventsArgs args;
                        // Parsing runs only when someone is subscribed; malformed XML, or an item
                        // missing id, name, commentc or time, fails the whole list.
                        try
                        {
                            XDocument xdoc = XDocument.Parse(e.Result);
                            ObservableCollection<CommentItem> com_Items = new ObservableCollection<CommentItem>();
                            CommentItem comment_Item;

                            // Expects a root "comments" element, and Descendants picks up
                            // "comment" elements at any depth under it. If the root is missing,
                            // Element returns null, the call throws, and the catch reports a
                            // failure.
                            foreach (var item in xdoc.Element("comments").Descendants("comment"))
                            {
                                comment_Item = new CommentItem();
                                // int.Parse throws on a non-numeric id, which also fails the whole
                                // list.
                                comment_Item.ID = int.Parse(item.Element("id").Value);
                                comment_Item.User = item.Element("name").Value;
                                comment_Item.Comment = item.Element("commentc").Value;
                                comment_Item.Time = item.Element("time").Value;
                                com_Items.Add(comment_Item);
                            }

                            // Only success reports the number from the request's user token. Every
                            // failure path sends an empty string.
                            args = new AllCommentDoneEventsArgs(true, com_Items, _name, (string)e.UserState);
                        }
                        catch
                        {
                            args = new AllCommentDoneEventsArgs(false, null, _name, string.Empty);
                        }
                        AllCommentDoneEvents(e, args);
                    }
                }
            }
        }
        #endregion

        #region 发送评论
        /// <summary>
        /// There is no blank-body check here, so any response without an error counts as success,
        /// even an empty one, and its body is passed on as the result.
        /// </summary>
        static void wcPostComment_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)  //出现错误
                {
                    if (PostCommentDoneEvents != null)
                    {
                        // Unlike the comment fetch, failures here still carry the number from the
                        // user token.
                        WorkDoneEventsArgs args = new WorkDoneEventsArgs(false, e.Error.ToString(), _name, (string)e.UserState);
                        PostCommentDoneEvents(e, args);
                    }
                }
                else  //正常
                {
                    if (PostCommentDoneEvents != null)
                    {
                        WorkDoneEventsArgs args = new WorkDoneEventsArgs(true, e.Result, _name, (string)e.UserState);
                        PostCommentDoneEvents(e, args);
                    }
                }
            }
        }
        #endregion

        #region 图像文件下载
        /// <summary>
        /// 图像文件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void wcImgFile_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)  //出现错误
                {
                    if (ImageDownloadDoneEvents != null)
                    {
                        // This failure path reports e.Error.Message, not the full exception text
                        // that the string handlers send.
                        ImageDownloadDoneEvents(e, new WorkDoneEventsArgs()
                        {
                            isSuccess = false,
                            name = _name,
                            number=(string)e.UserState,
                            result=e.Error.Message,
                        });
                    }
                }
                else if (FileHelper.SaveImage(e.Result, (string)e.UserState)) //保存成功
                {
                    // Reaching this point means SaveImage has already written the stream under the
                    // number. That write happens whether or not anyone is subscribed.
                    if (ImageDownloadDoneEvents != null)
                    {
                        ImageDownloadDoneEvents(e, new WorkDoneEventsArgs()
                        {
                            isSuccess = true,
                            name = _name,
                            number = (string)e.UserState,
                        });
                    }
                }
                else if (ImageDownloadDoneEvents != null) //保存失败
                {
                    // A save failure comes back as a fixed retry message, because SaveImage
                    // returns only false and not the exception.
                    ImageDownloadDoneEvents(e, new WorkDoneEventsArgs(false, "非常抱歉，保存你的未来照时出现了错误，请重试。", _name, (string)e.UserState));
                }
            }
        }

        #endregion

        #endregion
    }
}
