/*
 * Checks a version endpoint and downloads changed resource files into the app's persistent folder,
 * reporting the outcome as an integer state through one stored callback. checkUpdate saves the
 * callback and starts getVersion, which parses the '|'-separated reply and either reports a state
 * at once or starts getUpdateXml. getUpdateXml reads a list of file name, MD5 and size, downloads
 * only files whose local MD5 differs, checks each download's MD5 and then hands the bytes to the
 * bundle loader. Update shows the running download on a UI text while iNowLoading and loadInfo are
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

namespace AlvaTix
{
    public class UpdateTools : MonoBehaviour
    {
        private static UpdateTools updateTool = null;//单例
        /// <summary>
        /// State codes passed to resultDelegate; codes 5 and 6 come from the server's connect
        /// field, as 3 plus that field.
        /// </summary>
        public static int CheckUpdate_State_No = 0;//初始状态
        public static int CheckUpdate_State_Success = 1;//返回更新成功
        public static int CheckUpdate_State_ERROR = 2;//更新出错
        public static int CheckUpdate_State_NeedDownLoad = 3;//下载外包
  
        public static int CheckUpdate_State_SER_STATES_ERROR = 5;
        public static int CheckUpdate_State_SER_STATES_CLOSE = 6;


        /// <summary>
        /// Resource version read from the server reply; it picks the download folder and is saved
        /// to PlayerPrefs once every file is in place.
        /// </summary>
        public ushort iVersion = 0;//大版本号信息

        public static string _version = "1.0.7";  //老版本号
        public static int iOldBigVersion = 107;  //老大版本
     
      

        /// <summary>
        /// Sent as the vs query value, while APP_SMLVERSION_CONTROL is sent as fvs.
        /// </summary>
        public static int APP_VERSION_CONTROL = 13;

        public static int APP_SMLVERSION_CONTROL = 1;

        /// <summary>
        /// 获取文件MD5
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // Any failure, such as a missing file, is rethrown as a plain Exception carrying
                // only the message, so the original exception type is lost.
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open);
                System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so the 16-byte hash becomes a
                    // 32-character string that is compared against the list's sMd5 with ordinal
                    // Equals.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }
        public static UpdateTools shareUpdateTools()
        {
            // Lazily creates the single instance as a component on the application's game object;
            // later calls return the same component.
            if (updateTool == null)
            {
                updateTool = AppDelegate.sharedApplication().m_gameObject.AddComponent<UpdateTools>();
            }
            return updateTool;
        }
        private CheckUpdateResult resultDelegate;//获取状态的回调
        private WWW loadInfo = null;
        private int iNowLoading;
        private void Awake()
        {
            // -1 means no download is running, which keeps Update from touching the progress text.
            iNowLoading = -1;
        }
        public IEnumerator getVersion()
        {
     

            // Cleared before checking so that an update that is cut off leaves 0 stored; it is set
            // to iVersion only after getUpdateXml finishes every file.
            PlayerPrefs.SetInt("_VERSION", 0);

            UnityEngine.Debug.LogError("进入这里！-------");


         

            ushort serVersion = GameUtils.getSerVersion();
            WWW loader = null;
            if(Contans.B_APPSTORE)
            {
                loader = new WWW("http://version.example/tower_version.php?vs=" + APP_VERSION_CONTROL + "&&" + "fvs=" + APP_SMLVERSION_CONTROL + "&&" + "plat=" + "4");//IOS
            }
            else
            {
                loader = new WWW("http://version.example/tower_version.php?vs=" + APP_VERSION_CONTROL + "&&" + "fvs=" + APP_SMLVERSION_CONTROL + "&&" + "plat=" + "3");//Android

            }
            yield return loader;
            if (loader.error != null)
            {
                //没网下的处理
                UnityEngine.Debug.LogError(loader.error);
                resultDelegate(CheckUpdate_State_ERROR);
                yield break;
            }
            else
            {
                AppDelegate app = AppDelegate.sharedApplication();
                string sText = loader.text;
                app.arrIpInfo = sText.Split('|');//0.1主IP主端  2.1子IP子端  3.0开强更   4.0开受限更
                // The reply needs at least six fields; a shorter or non-numeric reply makes the
                // Split indexing or int.Parse throw, which ends the coroutine without calling
                // resultDelegate.
                int iLittleVersion = int.Parse(app.arrIpInfo[2]);
                iVersion = ushort.Parse(app.arrIpInfo[3]);//摸一下服务器大版本
                int iCanConnect = int.Parse(app.arrIpInfo[4]);
                int iTestUpdate = 0;

                if (Contans.B_APPSTORE)
                {
                    iTestUpdate = int.Parse(app.arrIpInfo[5]);
                }
                else
                {
                    iTestUpdate = int.Parse(app.arrIpInfo[5]);
                }


  
                if (iCanConnect != 1) //服务器拒绝登录
                {
                    // Maps the refusal code onto the state codes, e.g. 2 gives 5
                    // (SER_STATES_ERROR) and 3 gives 6 (SER_STATES_CLOSE).
                    resultDelegate(3 + iCanConnect);
                }
                else if (iLittleVersion == 1)//201  强制更新包
                {
                    resultDelegate(CheckUpdate_State_NeedDownLoad);
                }
                else if (iVersion != serVersion)//需要下载资源更新
                {
                    // A test-update flag other than 1 marks the app as being in test state before
                    // the resource download starts.
                    if (iTestUpdate != 1)
                    {
                       app.iNowAppStates = Contans.APP_STATES_TEST;
                    }
                    else
                    {
                        app.iNowAppStates = Contans.APP_STATES_NORMAL;
                    }
             
                    StartCoroutine(getUpdateXml());
                }
                else
                {
                     app.iNowAppStates = Contans.APP_STATES_NORMAL;
                    resultDelegate(CheckUpdate_State_Success);
                }
            }

            loader.Dispose();
        }

        public class UpdateXml
        {
            public  string sName;
            public  string sMd5;
            public  int    iKb;

            public static Dictionary<string, UpdateXml> getUpdateXml(string sInfo)
            {
                Dictionary<string, UpdateXml> update_xml = new Dictionary<string, UpdateXml>();
                // The loop skips index 0 as a header and the last element, so the text must end
                // with a newline; "hdr\na,m1,10\nb,m2,20\n" splits into four parts and yields keys
                // "1" and "2".
                string[] sArrInfo = sInfo.Split('\n');

                Debug.LogError("当前程度" + sArrInfo.Length);
                for (int i = 1; i < sArrInfo.Length - 1; i++)
                {

                    string[] arrblock = sArrInfo[i].Split(',');
                    UpdateXml entry = new UpdateXml();
                    entry.sName = arrblock[0];
                    entry.sMd5 = arrblock[1];
                    entry.iKb = int.Parse(arrblock[2]);
                    // Keys are the line index as a string, which is what the download loop looks
                    // up as "1" to Count.
                    update_xml.Add(i + "", entry);
                } 
                return update_xml;
            }
        } 
        public IEnumerator getUpdateXml()
        {
            Debug.LogError("获取更新XML" + iVersion);
            string path_sec = "";
            if (Contans.B_APPSTORE)
            {
                path_sec = "http://res.example/tower/res/" + iVersion + "/";
            }
            else
            {
                path_sec = "http://res.example/tower/res1/" + iVersion + "/";
            }
             
            WWW loader = new WWW(path_sec + "update_xml.txt");
            yield return loader;

            if (loader.error != null)
            {
                Debug.LogError(loader.error);
                resultDelegate(CheckUpdate_State_ERROR);
                yield break;
            }

            Debug.LogError("当前xxx" + loader.text);
            Dictionary<string, UpdateXml> update_xml = UpdateXml.getUpdateXml(loader.text);
            loader.Dispose();

            int iHaveCreateFile = 0;
            // Seconds since the Unix epoch, taken once, are appended as the ver query value to
            // every file URL of this run.
            System.TimeSpan cha = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            for (int i = 1; i < update_xml.Count + 1; i++)
            {
                UpdateXml tmpUpdateXml = update_xml[i + ""];
                string sBaseDir = Application.persistentDataPath + "/" + Contans.PATH_FILE;
                string sPath = sBaseDir + "/" + tmpUpdateXml.sName;
                // Rejects list names that resolve outside the resource folder, such as "../x", and
                // stops the whole update.
                if (!IsInsideFolder(sBaseDir, sPath))
                {
                    Debug.LogError("invalid update file name: " + tmpUpdateXml.sName);
                    resultDelegate(CheckUpdate_State_ERROR);
                    yield break;
                }
                FileInfo file = new FileInfo(sPath);
                if (file.Exists)
                {
                    // A file already on disk with the listed MD5 is kept and not downloaded again.
                    if (GetMD5HashFromFile(sPath).Equals(tmpUpdateXml.sMd5))
                    {
                        continue;
                    }
                }
                // Shown in the progress text; it counts files downloaded in this run, starting at
                // 1, not the position in the list.
                iNowLoading = (iHaveCreateFile + 1);
                loadInfo = new WWW( path_sec + tmpUpdateXml.sName+ "?ver=" + Convert.ToInt64(cha.TotalSeconds));
                yield return loadInfo;
                if (loadInfo.error != null)
                {
                    resultDelegate(CheckUpdate_State_ERROR);
                    //更新出错吧
                    yield break;
                }
                else
                {
                    // The downloaded bytes must match the listed MD5 before they are written; on a
                    // mismatch nothing is written and the update stops with an error.
                    if (!GetMD5HashFromBytes(loadInfo.bytes).Equals(tmpUpdateXml.sMd5))
                    {
                        Debug.LogError("update file hash mismatch: " + tmpUpdateXml.sName);
                        resultDelegate(CheckUpdate_State_ERROR);
                        yield break;
                    }
                    iHaveCreateFile++;
                    AppDelegate.sharedApplication().bundleLoader.CreateFileToApp(tmpUpdateXml.sName, loadInfo.bytes);
                  
                    tmpUpdateXml.sName.Equals("");
                    loadInfo.Dispose();
                    loadInfo = null;
                    iNowLoading = -1;
                    tmpUpdateXml = null;
                }
            }

            // The XML cache is cleared only when at least one file was replaced.
            if (iHaveCreateFile != 0)
            {
                GameUtils.cleanXmlCache();
            }

            PlayerPrefs.SetInt("_VERSION", iVersion);
         
            resultDelegate(CheckUpdate_State_Success);
        }
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Appending a separator to the normalised base stops a sibling such as "/data/res2/x"
            // from matching a base of "/data/res".
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }
        private static string GetMD5HashFromBytes(byte[] data)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        void Update()
        {
            if (loadInfo != null && iNowLoading != -1)
            {
                // Looks the label up by absolute hierarchy path; progress runs from 0 to 1, so
                // 0.4567 is shown as "45.67".
                transform.Find("/Canvas/Text").gameObject.GetComponent<Text>().text = "当前进行第" + iNowLoading + "个下载,当前进度" + (loadInfo.progress * 100).ToString("f2") + "%";
            }
        }
        //版本更新检查  更新服务器回调
        public void checkUpdate(CheckUpdateResult updateResult)
        {
            Debug.LogError("检查更新2");
            // The callback must be set before getVersion runs, since every result branch calls it.
            resultDelegate = updateResult;
            StartCoroutine(getVersion());
        }
        //下载文件完成回调
        public void LoadFileFromSerEnd(string fileName, bool bSuccess)
        {
            Debug.LogError("下载完成");

        }

        public void LoadProgressDelegate(float Progress)
        {
            Debug.LogError("这里打印当前进度" + Progress);
        }
    }
}
