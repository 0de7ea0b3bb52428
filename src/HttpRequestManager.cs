/*
 * A self-creating singleton: the static constructor builds a persistent GameObject carrying this
 * component. Request<T> fetches a URL with WWW, parses the JSON body into T and calls back, with a
 * timeout counted in frame time. GetServerTime sends a HEAD request and turns the response's Date
 * header into Unix seconds, calling back 0 when no time is obtained. Both run as coroutines on
 * this object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class HttpRequestManager : MonoBehaviour
{
    public static HttpRequestManager Instance;

    static HttpRequestManager()
    {
        try
        {
            GameObject singleton = new GameObject("HttpRequestManager");
            Instance = singleton.AddComponent<HttpRequestManager>();
            DontDestroyOnLoad(singleton);
        }
        catch (UnityException)
        {
            // If creation throws UnityException, only this warning is logged and Instance stays
            // null.
            Debug.LogWarning("It looks like you have the HttpRequestManager on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    /// <summary>
    /// 向远端链接发送请求
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="URL"></param>
    /// <param name="FinishCallBack"></param>
    public void Request<T>(string URL, Action<T> FinishCallBack = null)
    {
        StartCoroutine(RequestCoroutine<T>(URL, FinishCallBack));
    }

    /// <summary>
    /// 处理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="url"></param>
    /// <param name="finishCallBack"></param>
    /// <returns></returns>
    IEnumerator RequestCoroutine<T>(string url, Action<T> finishCallBack)
    {
        // A 10 s timer coroutine is registered under the shared key "ExchangeRequest" and removed
        // under the same key when the request ends.
        CoroutineManager.Instance.AddCoroutine("ExchangeRequest", RequestTimer());
        float timer = 0;
        string error = string.Empty;
        WWW request = new WWW(url);
        while (true)
        {
            error = request.error;
            // Summing Time.deltaTime makes the timeout follow timeScale; with Time.timeScale at 0
            // it does not advance.
            timer += Time.deltaTime;
            if (request.isDone || !string.IsNullOrEmpty(error))
            {
                break;
            }
            // Gives up after 10 s of frame time; a timeout or an error calls back with the default
            // value (null for a class), as GetServerTime calls back with 0.
            if (timer > 10.0f)
            {
                error = "OverTime!";
                break;
            }
            yield return 0;
        }

        if (request.isDone && string.IsNullOrEmpty(error))
        {

            Debug.Log(string.Format("Receive:{0}", request.text));
            T data = JsonUtility.FromJson<T>(request.text);
            if (finishCallBack != null)
            {
                finishCallBack(data);
            }
        }
        else if (finishCallBack != null)
        {
            finishCallBack(default(T));
        }

        request.Dispose();
        CoroutineManager.Instance.RemoveCoroutine("ExchangeRequest");
    }

    IEnumerator RequestTimer()
    {
        yield return new WaitForSeconds(10);
    }

    public void GetServerTime(Action<long> FinishCallBack = null)
    {
        StartCoroutine(RequestCoroutine(FinishCallBack));
    }

    IEnumerator RequestCoroutine(Action<long> finishCallBack)
    {
        UnityWebRequest headRequest = UnityWebRequest.Head("http://www.baidu.com");
        // The request is aborted after 10 seconds.
        headRequest.timeout = 10;
        yield return headRequest.SendWebRequest();
        // isDone is also true after a network error or timeout; the Date header is then absent,
        // TryParse fails and the callback gets 0.
        if (headRequest.isDone)
        {
            string data = headRequest.GetResponseHeader("Date");
            DateTime time;
            if (DateTime.TryParse(data, out time))
            {
                // Unix seconds: TryParse gives local time, so it is taken back to UTC.
                DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Convert.ToInt32 rounds TotalSeconds to the nearest whole second; a Date header
                // 100 seconds after the epoch gives 100, passed on as a long.
                int result = Convert.ToInt32((time.ToUniversalTime() - st).TotalSeconds);
                Debug.LogWarning("----RequestServerTime-----:" + result);
                if (finishCallBack != null)
                {
                    finishCallBack(result);
                }
            }
            else
            {
                if (finishCallBack != null)
                {
                    finishCallBack(0);
                }
            }
        }
        else
        {
            if (finishCallBack != null)
            {
                finishCallBack(0);
            }
        }
        headRequest.Dispose();
    }

}
