/*
 * Builds request URLs from the Setting format strings, percent-encodes text, hands fetch requests
 * to NetHelper and image reads to FileHelper, and scales picture sizes. Methods that start
 * downloads return nothing. Their outcomes arrive later through NetHelper's static events.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using FuturePhotoCommon;
using FuturePhotoEntity;

namespace FuturePhotoLibrary
{
    public class Helper
    {
        private Helper() { }

        /// <summary>
        /// URLEncoder
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            //默认UTF-8编码
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Every byte is escaped, letters and digits included, as two lowercase hex digits.
                // 'A' (0x41) becomes %41, and the three UTF-8 bytes of 中 give %e4%b8%ad. PadLeft
                // turns a byte such as 0x0a, which Convert gives as "a", into %0a.
                builder.Append("%" + Convert.ToString(bytes[i], 16).PadLeft(2, '0'));
            }
            return builder.ToString();

        }

        /// <summary>
        /// 根据名称查询照片编号
        /// </summary>
        /// <param name="name"></param>
        public static void GetPictureNumber(string name)
        {
            NetHelper.GetPictureNumber(name);
        }


        /// <summary>
        /// 根据编号下载未来照图像文件
        /// </summary>
        /// <param name="number"></param>
        public static void GetImgFile(string number)
        {
            NetHelper.GetImgFile(number);
        }

        /// <summary>
        /// 根据编号获得图片
        /// </summary>
        /// <param name="fileName"></param>
        public static BitmapImage GetImage(string fileName)
        {
            return FileHelper.GetImage(fileName);
        }


        /// <summary>
        /// 传入号码，获得其对应的URL
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string GetPictureUrlByNumber(string number)
        {
            // The number is inserted as it is, without the encoding that names get.
            return String.Format(Setting.API_GetPictureFileURL, number);
        }

        /// <summary>
        /// 传入名字，获得查询照片编号的URL
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetPictureNumberUrlByName(string name)
        {
            // The name is encoded before formatting, so only %xx escapes of its UTF-8 bytes go
            // into the URL.
            return string.Format(Setting.API_GetFileNameURL, UrlEncode(name));
        }



        /// <summary>
        /// 获得这个编号的未来照所有评论
        /// </summary>
        /// <param name="number"></param>
        public static void GetComment(string number)
        {
            NetHelper.GetComment(number);
        }

        /// <summary>
        /// 压缩图片，获得新的长和宽
        /// </summary>
        /// <param name="bi_W"></param>
        /// <param name="bi_H"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static double[] GetPicResultSize(double bi_W, double bi_H, double width, double height)
        {
            // The height passed in is ignored and replaced. The result keeps the target width and
            // scales the source height by the same ratio, so an 800x600 source at width 400 gives
            // 400x300. A zero bi_W gives infinity, or NaN when width is also zero.
            height = (width / bi_W) * bi_H;
            double[] results = new double[2];
            results[0] = width;
            results[1] = height;
            return results;
        }
    }
}
