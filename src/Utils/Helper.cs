/*
 * Persists the drawing as XML in one isolated storage file, "file.xml". App calls Save on
 * deactivation and closing and Load on launch and activation, and the page calls Delete when it
 * clears the canvas or loads a photo. Each call opens its own store, so there is no state shared
 * between calls.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Ink;
using System.Xml.Serialization;

namespace MyDraw.Utils
{
    public class Helper
    {
        /// <summary>
        /// 保存数据到文件
        /// </summary>
        /// <param name="strokeCollection"></param>
        public static void Save(StrokeCollection strokeCollection)
        {
            using (IsolatedStorageFile builtInStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // CreateFile replaces any earlier save, so the file holds only the latest
                // collection.
                using (IsolatedStorageFileStream isoFileStream = builtInStorage.CreateFile("file.xml"))
                {
                    using (StreamWriter sw = new StreamWriter(isoFileStream))
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(StrokeCollection));
                        xs.Serialize(sw, strokeCollection);
                    }
                }
            }
        }

        /// <summary>
        /// 从文件中加载画图资料
        /// </summary>
        /// <returns></returns>
        public static StrokeCollection Load()
        {
            using (IsolatedStorageFile builtInStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (builtInStorage.FileExists("file.xml"))
                {
                    using (IsolatedStorageFileStream isoFileStream = builtInStorage.OpenFile("file.xml", FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(isoFileStream))
                        {
                            XmlSerializer xs = new XmlSerializer(typeof(StrokeCollection));
                            // "as" yields null when the XML does not deserialize to a
                            // StrokeCollection.
                            return xs.Deserialize(sr) as StrokeCollection;
                        }
                    }
                }
                else
                {
                    // With no saved file, callers get an empty collection instead of null, so
                    // strokes can be added at once.
                    return new StrokeCollection();
                }
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public static void Delete()
        {
            using (IsolatedStorageFile builtInStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Deleting when there is no file does nothing.
                if (builtInStorage.FileExists("file.xml"))
                {
                    builtInStorage.DeleteFile("file.xml");
                }
            }
        }
    }
}
