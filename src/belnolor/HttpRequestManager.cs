/*
 * Sends a GET request with WWW inside a coroutine, shows a loading overlay while it runs, and
 * turns the JSON reply into a T for the caller's callback. Init must run first so the static
 * Instance is set. Each request also registers a RequestTimer coroutine with CoroutineManager
 * under the key "ExchangeRequest", and the request coroutine removes that key when it ends. The
 * request loop checks the result every frame and stops by itself after its own 10-second limit.
 */
namespace belnolor
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Networking;
    using UnityEngine.UI;

    public class HttpRequestManager : MonoBehaviour
    {


        public static HttpRequestManager Instance { get; private set; }

        public void Init()
        {
            Instance = this;
        }

        /// <summary>
        /// The callback runs only on success. On failure the user sees floating error text and the
        /// callback is not called.
        /// </summary>
        public void Request<T>(string URL, Action<T> FinishCallBack = null)
        {
            UIRoot.Instance.ShowTransLoading();
            StartCoroutine(RequestCoroutine(URL, FinishCallBack));
        }

        IEnumerator RequestCoroutine<T>(string url, Action<T> finishCallBack)
        {
            CoroutineManager.Instance.AddCoroutine("ExchangeRequest", RequestTimer());
            float timer = 0;
            string error = string.Empty;
            WWW request = new WWW(url);
            while (true)
            {
                error = request.error;
                // Time.deltaTime follows Time.timeScale, so the 10-second limit counts scaled game
                // time.
                timer += Time.deltaTime;
                // Stops as soon as the download completes or WWW reports error text.
                if (request.isDone || !string.IsNullOrEmpty(error)) break;
                if (timer > 10f)
                {
                    error = "OverTime!";
                    break;
                }
                yield return 0;
            }


            // A reply succeeds only if it is done and has no error text. The "OverTime!" marker
            // set above fails this check.
            if (request.isDone && string.IsNullOrEmpty(error))
            {
                Debug.Log(string.Format("Receive:{0}", request.text));
                // JsonUtility copies matching fields of the body into a new T.
                T rObject = JsonUtility.FromJson<T>(request.text);
                if (finishCallBack != null)
                    finishCallBack(rObject);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("连接服务器失败，请检查网络！", true);
            }
            // These cleanup steps run on both the success and failure paths.
            request.Dispose();
            CoroutineManager.Instance.RemoveCoroutine("ExchangeRequest");
            UIRoot.Instance.CloseLoading(false);
        }
      
        /// <summary>
        /// Runs separately from the request loop. After 10 real seconds it closes the overlay and
        /// shows the failure text.
        /// </summary>
        IEnumerator RequestTimer()
        {
            yield return new WaitForSeconds(10);
            UIRoot.Instance.CloseLoading(false);
            UIRoot.Instance.ShowFloatingText("连接服务器失败，请检查网络！", true);
        }

    }
}
