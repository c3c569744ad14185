using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Media.Imaging;
using FuturePhotoCommon;

namespace FuturePhotoLibrary
{
    public class FileHelper
    {

        public static BitmapImage GetImage(string fileName)
        {
            BitmapImage image = new BitmapImage();
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!iso.DirectoryExists(Setting.DIR_Img))
                {
                    iso.CreateDirectory(Setting.DIR_Img);
                }

                // Opening with FileMode.Open throws if the image was never saved; creating the
                // folder above does not prevent that.
                using (IsolatedStorageFileStream dataFile = iso.OpenFile(Setting.DIR_Img + "//" + fileName + ".jpg", FileMode.Open))
                {
                    // SetSource reads the stream right away, so the stream can be closed once it
                    // returns, or once it throws on an image it can't read.
                    image.SetSource(dataFile);
                    dataFile.Flush();
                    dataFile.Close();
                }
            }
            return image;
        }

        public static bool SaveImage(Stream sm, string fileName)
        {
            try
            {
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!iso.DirectoryExists(Setting.DIR_Img))
                    {
                        iso.CreateDirectory(Setting.DIR_Img);
                    }

                    // CreateFile overwrites an existing image with the same number.
                    using (IsolatedStorageFileStream dataFile = iso.CreateFile(Setting.DIR_Img + "//" + fileName + ".jpg"))
                    {
                        // The stream is copied until Read returns 0, so a download stream with no
                        // known Length is read whole.
                        byte[] datas = new byte[4096];
                        int count;
                        while ((count = sm.Read(datas, 0, datas.Length)) > 0)
                        {
                            dataFile.Write(datas, 0, count);
                        }
                        dataFile.Flush();
                        dataFile.Close();
                        return true;
                    }
                }
            }
            catch
            {
                // Any exception, from storage or from reading the stream, comes back as a plain
                // false, with the file closed.
                return false;
            }
        }

        public static bool DeleteImage(string fileName)
        {
            try
            {
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    string str = Setting.DIR_Img + "//" + fileName + ".jpg";
                    // A missing file still counts as deleted and returns true.
                    if (iso.FileExists(str))
                    {
                        iso.DeleteFile(str);
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }


    }
}
