/*
 * Resolves the SQLite bookmark database path and Android platform for the app. On first use, it
 * copies the bundled asset into the app's personal folder before returning the connection
 * settings.
 */
using System;
using System.IO;
using SQLite;
using Xamarin.Forms;
using Android.App;
using Bible.Model;
using SQLite.Net.Interop;


namespace Bible.Droid
{
    public class FileAccessHelper
    {
        public static string _filename { get; set; }
        public static StringConnection Connection { get; set; }
        public static StringConnection GetConnection()
        {
            // _filename is also the asset name that CopyDatabaseifNotExists opens, so it must be
            // set before GetLocalFilePath runs.
            _filename = "Bookmark.sqlite3";
            Connection = new StringConnection
            {
                dbPath = GetLocalFilePath(_filename),
                sqlPlatform = new SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroid()
            };
            return Connection;
        }
        private static string GetLocalFilePath(string filename)
        {
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, filename);
            // Copying is a side effect of resolving the path, so a returned path points at an
            // existing file.
            CopyDatabaseifNotExists(path);
            return path;
        }
        static void CopyDatabaseifNotExists(string dbpath)
        {
            // An existing file is never overwritten, so a changed bundled asset is not copied
            // again.
            if (!File.Exists(dbpath))
            {
                using (BinaryReader sqliteFile = new BinaryReader(Android.App.Application.Context.Assets.Open(_filename)))
                {
                    using (BinaryWriter sqliteOutFile = new BinaryWriter(new FileStream(dbpath, FileMode.Create)))
                    {
                        // 2KB 버퍼
                        byte[] buffer = new byte[2048];
                        int length = 0;

                        // Read returns 0 at the end of the asset; a 5000-byte asset is written as
                        // 2048, 2048 and 904 bytes.
                        while ((length = sqliteFile.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // 파일에 쓴다.
                            sqliteOutFile.Write(buffer, 0, length);
                        }
                    }
                }
            }
        }
    }
}
