/*
 * Crossfades between two screens using a camera image effect, so it needs a Camera on the same
 * object. Transation captures the current frame into m_PrevRender, then waits until another
 * component sets m_NextSceneReady. It then captures the new frame into m_NextRender, and for about
 * one second OnRenderImage draws m_NextTex through m_Mat with _PrevTex and a rising _Progress.
 * Outside a transition, frames pass through unchanged.
 */
namespace belnolor
{
    using System.Collections;
    using UnityEngine;
    using System.Collections.Generic;
    public class TransitionManager : MonoBehaviour
    {

        public static TransitionManager Instance;
        public Material m_Mat;

        Camera m_Camera;
        public RenderTexture m_PrevRender;
        public RenderTexture m_NextRender;
        Texture m_PrevTex;
        Texture m_NextTex;

        float m_Progress = 0;
        bool m_Transation = false;

        internal bool m_NextSceneReady = false;

        void Start()
        {
            Instance = this;
            m_Camera = GetComponent<Camera>();
            // Sized once at screen size with a 24-bit depth buffer and never resized afterwards.
            m_PrevRender = new RenderTexture(Screen.width, Screen.height, 24);
            m_NextRender = new RenderTexture(Screen.width, Screen.height, 24);
        }

        void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (m_Transation)
            {
                //shader前一张图
                m_Mat.SetTexture("_PrevTex", m_PrevTex);
                //透明度动画设置
                m_Mat.SetFloat("_Progress", m_Progress);
                //后一张图片和第一张进行lerp最后输出到屏幕上
                Graphics.Blit(m_NextTex, destTexture, m_Mat);
            }
            else Graphics.Blit(sourceTexture, destTexture);
        }

        
        public void Transation()
        {
            // Resets the flag so a ready signal left from an earlier transition cannot skip the
            // wait.
            m_NextSceneReady = false;
            StartCoroutine(TransationCoroutine());
        }


        IEnumerator TransationCoroutine()
        {
            // Sends camera output to the texture for one frame. WaitForEndOfFrame lets it render
            // there before output goes back to the screen.
            m_Camera.targetTexture = m_PrevRender;
            yield return new WaitForEndOfFrame();
            m_PrevTex = m_PrevRender;
            m_Camera.targetTexture = null;

            while (!m_NextSceneReady)
            {
                yield return 0;
            }
            m_Camera.targetTexture = m_NextRender;
            yield return new WaitForEndOfFrame();
            m_NextTex = m_NextRender;
            m_Camera.targetTexture = null;

            m_Transation = true;
            // Progress grows by deltaTime, so 0 to 1 takes about one second. The last step can
            // overshoot, for example 0.99 + 0.02 = 1.01, and that frame renders with the overshot
            // value.
            while (m_Progress < 1)
            {
                m_Progress += Time.deltaTime;
                yield return Time.deltaTime;
            }
            m_Transation = false;
            m_PrevTex = m_NextTex = null;
            m_Progress = 0;
            // Removes the input block that MissionManager set when the transition began.
            UIRoot.Instance.m_LoadImage.raycastTarget = false;

        }

    }
}
