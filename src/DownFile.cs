/*
 * Downloads one URL into a file under persistentDataPath on a worker task and hands the result
 * back on Unity's main thread. DownloadFile first cancels any earlier download through Close. It
 * then starts Download with a fresh token and runs the WaitDownload coroutine, which polls each
 * frame until the task ends. Download writes m_Process from the worker and GetProcess reads it.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 文件下载: one plain-http download at a time into persistentDataPath, with its progress; the
/// result comes back on the main thread. A download stopped by Close calls back nothing.
/// </summary>
public class DownFile : MonoBehaviour
{
    private static DownFile m_Instance;
    public static DownFile Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("DownFile");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<DownFile>();
            }
            return m_Instance;
        }
    }

    //下载进度 0..1
    private float m_Process;
    private CancellationTokenSource m_Cancel;

    public void DownloadFile(string url, string fileName, Action<bool> callBack)
    {
        // Cancelling first makes an earlier download's coroutine see its own source cancelled and
        // skip its callback, so only the newest call reports.
        Close();
        m_Process = 0;
        m_Cancel = new CancellationTokenSource();
        string path = Application.persistentDataPath + "/" + fileName;
        CancellationToken token = m_Cancel.Token;
        Task<bool> task = Task.Run(() => Download(url, path, token));
        // The coroutine gets this source rather than the field, so it still sees the cancellation
        // after Close sets the field to null.
        StartCoroutine(WaitDownload(task, m_Cancel, callBack));
    }

    private IEnumerator WaitDownload(Task<bool> task, CancellationTokenSource cancel, Action<bool> callBack)
    {
        while (!task.IsCompleted)
        {
            yield return null;
        }
        // A cancelled download ends in the catch and returns false; this check keeps that result
        // from reaching the callback.
        if (!cancel.IsCancellationRequested)
        {
            Debug.Log("下载结束: " + task.Result);
            callBack(task.Result);
        }
    }

    private async Task<bool> Download(string url, string path, CancellationToken token)
    {
        try
        {
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }
                long total = response.Content.Headers.ContentLength ?? -1;
                long done = 0;
                byte[] buffer = new byte[4096];
                using (Stream input = await response.Content.ReadAsStreamAsync(token))
                using (FileStream output = File.Create(path))
                {
                    int size;
                    while ((size = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        output.Write(buffer, 0, size);
                        done += size;
                        // Without a Content-Length, total is -1 and progress stays 0 until it is
                        // set to 1 at the end. For 10000 bytes, reads of 4096, 4096 and 1808 give
                        // 0.4096, 0.8192 and then 1.
                        if (total > 0)
                        {
                            m_Process = (float)done / total;
                        }
                    }
                }
                m_Process = 1;
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("下载失败: " + url + " " + e.Message);
            return false;
        }
    }

    public float GetProcess()
    {
        return m_Process;
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public void Close()
    {
        if (m_Cancel != null)
        {
            m_Cancel.Cancel();
            m_Cancel = null;
        }
    }
}
