/*
 * Reads and writes files in the download folder, persistentDataPath plus Contans.PATH_FILE,
 * resolving every name through getPath, so a name may include subfolders.
 */
using System.IO;
using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// 下载目录 persistentDataPath/Contans.PATH_FILE 里的文件读写
    /// </summary>
    public class WWWBundleLoader : MonoBehaviour
    {
        static string getPath(string fileName)
        {
            return Application.persistentDataPath + "/" + Contans.PATH_FILE + "/" + fileName;
        }

        /// <summary>
        /// 下载目录里这个文件的文本, 没有返回 null
        /// </summary>
        public string LoadXml(string fileName)
        {
            string sPath = getPath(fileName);
            if (!File.Exists(sPath))
            {
                return null;
            }
            return File.ReadAllText(sPath);
        }

        /// <summary>
        /// 把下载的文件写进下载目录 (需要时建目录)
        /// </summary>
        public void CreateFileToApp(string name, byte[] data)
        {
            string sPath = getPath(name);
            // Creates any missing folders on the path, including ones inside name. If they already
            // exist, nothing changes.
            Directory.CreateDirectory(Path.GetDirectoryName(sPath));
            File.WriteAllBytes(sPath, data);
        }
    }
}
