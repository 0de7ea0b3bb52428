/*
 * Downloads a game's resource zip, unpacks it into the persistent data folder and reports the
 * outcome to the caller. StartDownRes starts the download through DownFile, and Update polls its
 * progress. A successful download starts UnZipFile, which moves extraction onto a background
 * thread. That thread only sets isZipOk or isZipFail, and Update reacts to those flags on the main
 * thread: it either saves the game name as a setting and shows the go-game button, or shows the
 * retry button. The stored callback gets false on any failure and true only when the player
 * presses the go-game button.
 */
using Norvario.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace Game
{
    public class Window_Down : WindowBase
    {
        public ProgressBar m_ProgressBar;
        public Text m_Text;
        public Text m_UnpackText;
        public GameObject UnpackObj;
        public GameObject DownObj;
        public GameObject m_TryObj;
        public GameObject m_CloseObj;
        public GameObject m_GoGameObj;
        /// <summary>
        /// True while the download runs. Update shows progress only in that state and checks the
        /// unzip flags otherwise.
        /// </summary>
        private bool isStartDown;
        private string m_GameName;
        private Action<bool> OnCallBack;

        public void StartDownRes(string gameName, Action<bool> callBack)
        {
            isStartDown = true;
            
            m_ProgressBar.Value = 0;
            m_GameName = gameName;
            OnCallBack = callBack;
            m_Text.text = string.Empty;

            UnpackObj.SetActive(false);
            DownObj.SetActive(true);
            m_GoGameObj.SetActive(false);
            m_TryObj.SetActive(false);
            m_CloseObj.SetActive(true);
            // The archive name is the game name in lower case, e.g. "HX_Game" becomes
            // "hx_game.zip", used both in the URL and as the local file name.
            string fileName = gameName.ToString() + ".zip";
            fileName = fileName.ToLower();
            string url = "http://appresources.example/gamebox/" + fileName;
            Debug.Log("下载文件的地址:" + url);
            GameAnalysis.DownEvent("开始下载_" + gameName);            
            DownFile.Instance.DownloadFile(url, fileName, (isSuc) =>
            {
                // Cleared before either branch so Update stops polling progress.
                isStartDown = false;
                if (isSuc)
                {
                    DownFile.Instance.Close();
                    string path = Application.persistentDataPath + "/" + fileName;
                    string ExtractPath = Application.persistentDataPath + "/DownRes";
                    // The downloaded zip sits directly under persistentDataPath and unpacks into
                    // its DownRes subfolder.
                    StartCoroutine(UnZipFile(path, ExtractPath));

                    ASCSDKInterface.Instance.DownloadSuccess(fileName);
                    GameAnalysis.DownEvent("下载成功_" + gameName);
                }
                else
                {
                    DownFile.Instance.Close();
                    m_Text.text = "错误!";
                    // Failure is reported at once and the retry button is offered. Btn_OnTry
                    // restarts with the same name and callback.
                    OnCallBack(false);
                    m_TryObj.SetActive(true);
                }
            });
        }

        IEnumerator UnZipFile(string ZipFile, string TargetDirectory, string Password = "", bool OverWrite = true)
        {
            UnpackObj.SetActive(true);
            DownObj.SetActive(false);
            m_UnpackText.text = string.Empty;
            // Loops a typing animation of dots until Update kills the tween on completion or
            // failure.
            m_UnpackText.DOText("......", 1.2f, true).SetLoops(-1, LoopType.Restart);
            this.m_ZipFile = ZipFile;
            this.m_TargetDirectory = TargetDirectory;
            // Extraction runs on a separate thread. The coroutine only waits to the end of the
            // frame and does not wait for the thread.
            threadUnZip();
            yield return new WaitForEndOfFrame();
        }
        private Thread unzipThread;
        private string m_ZipFile;
        private string m_TargetDirectory;

        void threadUnZip()
        {
            unzipThread = new Thread(new ThreadStart(unzipfile));
            unzipThread.Start();
        }
        private bool isZipOk;
        private bool isZipFail;
        /// <summary>
        /// Runs on the worker thread and touches no Unity objects. Any exception from UnZip becomes
        /// isZipFail for Update to handle.
        /// </summary>
        void unzipfile()
        {
            try
            {
                UnZip(m_ZipFile, m_TargetDirectory);
                isZipOk = true;
            }
            catch (Exception)
            {
                isZipFail = true;
            }
        }

        /// <summary>
        /// 解压zip
        /// </summary>
        /// <param name="ZipFile">压缩包名.zip</param>
        /// <param name="TargetDirectory">解压到指定目录</param>
        /// <param name="Password">解压密码，如果无设置为""</param>
        /// <param name="OverWrite">是否覆盖同名文件</param>
        /// <returns>
        /// 0，解压成功
        /// </returns>
        private int UnZip(string ZipFile, string TargetDirectory, string Password = "", bool OverWrite = true)
        {
            // Ensures the target exists before its full path is taken as the base for the
            // containment checks below.
            if (!Directory.Exists(TargetDirectory))
                Directory.CreateDirectory(TargetDirectory);
            TargetDirectory += "/";
            string fullTargetDirectory = Path.GetFullPath(TargetDirectory);

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFile)))
            {
                s.Password = Password;
                ZipEntry theEntry;

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string DirectoryName = "";
                    string PathToZip = "";
                    PathToZip = theEntry.Name;
                    if (PathToZip != "")
                        DirectoryName = Path.GetDirectoryName(PathToZip) + "/"; //取得目录名
                    string FileName = Path.GetFileName(PathToZip);  //取得文件名
                    // An entry named Android is written as ZipAndroid instead.
                    if (FileName == "Android")
                        FileName = "ZipAndroid";
                    // Entries whose directory or file resolves outside the target are skipped.
                    // E.g. with target /data/DownRes/, an entry "../a.txt" resolves to /data/a.txt
                    // and fails the prefix test.
                    if (!IsInsideDirectory(fullTargetDirectory, TargetDirectory + DirectoryName) ||
                        !IsInsideDirectory(fullTargetDirectory, TargetDirectory + DirectoryName + FileName))
                        continue;
                    // Directory entries have an empty file name, so for them only the folder is
                    // created.
                    Directory.CreateDirectory(TargetDirectory + DirectoryName); //生成目录

                    if (FileName != String.Empty)
                    {
                        // With OverWrite true, as in the only call here, existing files are
                        // replaced.
                        if ((File.Exists(TargetDirectory + DirectoryName + FileName) && OverWrite) || (!File.Exists(TargetDirectory + DirectoryName + FileName)))
                        {
                            using (FileStream t = File.Create(TargetDirectory + DirectoryName + FileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Copies the current entry in 2048-byte chunks until Read
                                    // returns 0 at the entry's end.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                        t.Write(data, 0, size);
                                    else
                                        break;
                                }
                                t.Close();
                            }
                        }
                    }
                }
                s.Close();
            }
            // The archive is deleted only after every entry was read. If an exception is thrown
            // earlier, the archive stays on disk.
            File.Delete(ZipFile);

            return 0;
        }

        private static bool IsInsideDirectory(string fullBaseDirectory, string path)
        {
            string fullPath = Path.GetFullPath(path);
            // Adds a trailing separator so the target folder itself passes, since the base path
            // also ends with one.
            if (!fullPath.EndsWith("/") && !fullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullPath += Path.DirectorySeparatorChar;
            return fullPath.StartsWith(fullBaseDirectory, StringComparison.Ordinal);
        }
        private void Update()
        {
            if (isStartDown)
            {
                m_ProgressBar.Value = DownFile.Instance.GetProcess();
                // Progress is shown with one decimal, e.g. 0.456 becomes "45.6% ".
                m_Text.text = string.Format("{0:f1}", (m_ProgressBar.Value * 100)) + "% ";
            }
            else if(isZipOk)
            {
                m_UnpackText.DOKill();
                UnpackObj.SetActive(false);
                isZipOk = false;
                // Records the game name under a setting key equal to itself before offering the
                // go-game button.
                DataManager.SaveSetting(m_GameName, m_GameName);
                m_GoGameObj.SetActive(true);
            }
            else if (isZipFail)
            {
                m_UnpackText.DOKill();
                UnpackObj.SetActive(false);
                DownObj.SetActive(true);
                isZipFail = false;
                m_Text.text = "错误!";
                OnCallBack(false);
                m_TryObj.SetActive(true);
            }
        }
        public void Btn_GoGame()
        {
            // Success is reported to the caller only here, after extraction has finished and the
            // player confirms.
            if (OnCallBack != null)
                OnCallBack(true);
            Btn_CloseWindow();
        }
        public void Btn_OnTry()
        {
            m_TryObj.SetActive(false);
            StartDownRes(m_GameName, OnCallBack);
        }
        public void Btn_Close()
        {
            // Closes DownFile as well as the window, including while a download is still running.
            DownFile.Instance.Close();
            Close();
        }
        public static Window_Down OpenWindow()
        {
            return Game.WindowManager.Instance.OpenWindow<Window_Down>(WindowName.Window_Down);
        }
    }
}
