/*
 * Runs a prize wheel. Each spin uses up one of DataManager.LuckyCount, rotates node and picks a
 * prize by weighted random. It then eases the wheel to an angle within that prize's range before
 * paying out. OnStartClick moves State from None to Start, and OnStopClick three seconds later
 * moves it to Prepared. Prepared turns to End once _time passes _minTime. End returns to None, and
 * RotateEnd runs, when the wheel is within one degree of its target. Spins are unlocked by a
 * rewarded ad, and labels show one of two currency words depending on m_Type.
 */
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Lucky : WindowBase
{

    public Transform node;
    public Button m_BtnStart;
    public Button m_LockVidoBtn;
    public Button m_CloseBtn;
    public Text m_NotCountText;
    public Text m_SyCountText;
    public Text[] m_LuckyText;//10金币【0.1】 5金币【1】 谢谢惠顾【9.9】 2金币【5】 买一送一券【10】 1金币【75】
    private State _state;
    private float _endAngle;
    private float _tmpAngle;
    private float _time;
    private float _factor;
    public delegate void OnFinishCallback();
    private event OnFinishCallback OnFinish;
    private int m_Type;//1:碧玉  2：金币
    public enum State
    {
        None,
        Start,
        Prepared,
        End
    }

    /// <summary>
    /// Only Start changes the UI. It hides all three buttons so the player cannot close the window
    /// or spin again mid-spin.
    /// </summary>
    public State CurState
    {
        get { return this._state; }
        private set
        {
            this._state = value;
            switch (value)
            {
                case State.Start:
                    this.m_BtnStart.gameObject.SetActive(false);
                    this.m_LockVidoBtn.gameObject.SetActive(false);
                    this.m_CloseBtn.gameObject.SetActive(false);
                    break;
            }
        }
    }
    private void StrarTimeDown()
    {
        if (!m_NotCountText.gameObject.activeInHierarchy)
        {
            m_NotCountText.gameObject.SetActive(true);
        }
        int count = DataManager.LuckyTime;
        count -= (int)Norvario.SDK.Tools.Timestamp();
        m_NotCountText.text = "抽奖次数已用完（每日0点刷新）";
        // Once LuckyTime has passed and spins are available again, the countdown stops and the
        // normal view returns.
        if (count < 0 && DataManager.LuckyCount > 0)
        {
            CancelInvoke("StrarTimeDown");
            OpenShow();
        }

    }
    /// <summary>
    /// 结束角度
    /// </summary>
    public float EndAngle
    {
        get { return this._endAngle; }
        // Turns any value into a negative target two full turns beyond it, e.g. 100 becomes -820,
        // and -400 becomes -760 because 400 % 360 = 40.
        set
        {
            this._endAngle = Mathf.Abs(value);
            this._endAngle = this._endAngle % 360;
            this._endAngle = -this._endAngle - 720;
        }
    }
    public override void Open()
    {
        base.Open();
        SoundManager.BtnEffect();
        m_Type = 2;
        OpenShow();
    }

    private void OpenShow()
    {
        CurState = State.None;
        // With spins left, the player first sees the video button; the start button appears only
        // after a rewarded ad.
        if (DataManager.LuckyCount > 0)
        {
            m_NotCountText.SetActive(false);
            m_LockVidoBtn.gameObject.SetActive(true);
            m_BtnStart.gameObject.SetActive(false);
            m_SyCountText.SetActive(true);
            m_SyCountText.text = "剩余抽奖次数:" + DataManager.LuckyCount;
        }
        else
        {
            StrarTimeDown();
            m_NotCountText.text = "抽奖次数已用完（每日0点刷新）";
            m_LockVidoBtn.gameObject.SetActive(false);
            m_BtnStart.gameObject.SetActive(false);
            m_SyCountText.SetActive(false);
        }
    }

    public void SetType(int type)
    {
        // Rewrites the labels in place by swapping one currency word for the other, so repeating
        // the call with the same type leaves them unchanged.
        m_Type = type;
        if (type == 1)
        {
            for (int i = 0; i < m_LuckyText.Length; i++)
            {
                string s = m_LuckyText[i].text;
                s = s.Replace("金币", "碧玉");
                m_LuckyText[i].text = s;
            }
        }
        else
        {
            for (int i = 0; i < m_LuckyText.Length; i++)
            {
                string s = m_LuckyText[i].text;
                s = s.Replace("碧玉", "金币");
                m_LuckyText[i].text = s;
            }
        }
    }

    private int GetLuckyID = -1;

    /// <summary>
    /// The spin speeds up linearly over AccelerateTime to velocity degrees per second. It slows
    /// down only after at least _minTime seconds.
    /// </summary>
    private readonly float AccelerateTime = 1f;
    private float _minTime = 3f;
    public int velocity = 3000;

    private void Update()
    {
        if (CurState == State.None)
            return;
        this._time += Time.deltaTime;
        if (this.CurState == State.End)
        {
            float f = 1.6f;
            // Each frame Lerp covers dt*1.6 of the remaining distance, so the wheel slows as it
            // nears the target; at 60 fps that is about 2.7 % per frame.
            _tmpAngle = Mathf.Lerp(_tmpAngle, EndAngle, Time.deltaTime * f);
            var times = Mathf.Abs(_tmpAngle);
            // The absolute value turns the negative target into a positive z angle, e.g. -820
            // becomes 820, which looks the same as 100 degrees.
            node.rotation = Quaternion.Euler(0, 0, times);
            if (1 >= Mathf.Abs(_tmpAngle - EndAngle))
            {
                CurState = State.None;
                RotateEnd();
            }
        }
        else
        {
            // E.g. 0.5 s after start the factor is 0.5, so with velocity 3000 the wheel turns 1500
            // degrees per second. From 1 s on it turns the full 3000.
            this._factor = this._time / this.AccelerateTime;
            this._factor = this._factor > 1 ? 1 : this._factor;
            float cs = this._factor * this.velocity * Time.deltaTime;
            this.node.Rotate(Vector3.forward, cs, Space.World);
        }

        // OnStopClick runs at 3 s and _minTime is 3, so End usually starts on the next frame,
        // easing from the wheel's current clockwise angle.
        if (this.CurState == State.Prepared && this._time > this._minTime)
        {
            this.CurState = State.End;
            this._tmpAngle = GetCurClockwiseAngle();
        }
    }
    private void RotateEnd()
    {
        m_CloseBtn.gameObject.SetActive(true);
        // With no spins left, the daily-reset countdown starts and a RefreshLucky notification is
        // sent.
        if (DataManager.LuckyCount <= 0)
        {
            m_BtnStart.gameObject.SetActive(false);
            m_LockVidoBtn.gameObject.SetActive(false);
            m_SyCountText.SetActive(false);
            CancelInvoke("StrarTimeDown");
            InvokeRepeating("StrarTimeDown", 1, 1);
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLucky, null);
        }
        else
        {
            m_LockVidoBtn.gameObject.SetActive(true);
            m_SyCountText.text = "剩余抽奖次数:" + DataManager.LuckyCount;
        }
        string str = "金币";
        if (m_Type == 1)
        {
            str = "碧玉";
        }
        // Each prize ID set by OnStopClick adds to DataManager.Gold whichever currency word is
        // shown. ID 3 gives nothing, and ID 5 starts a two-hour buy-one-get-one offer instead of
        // gold.
        if (GetLuckyID == 1)
        {
            UIRoot.Instance.ShowFloatingText("获得10" + str);
            DataManager.Gold += 10;
            GameAnalysis.LuckyEvent("10金币");

        }
        else if (GetLuckyID == 2)
        {
            UIRoot.Instance.ShowFloatingText("获得5" + str);
            DataManager.Gold += 5;
            GameAnalysis.LuckyEvent("5金币");
        }
        else if (GetLuckyID == 3)//谢谢
        {
            UIRoot.Instance.ShowFloatingText("谢谢惠顾");
            GameAnalysis.LuckyEvent("谢谢惠顾");
        }
        else if (GetLuckyID == 4)
        {
            UIRoot.Instance.ShowFloatingText("获得2" + str);
            DataManager.Gold += 2;
            GameAnalysis.LuckyEvent("2金币");
        }
        else if (GetLuckyID == 5)
        {
            DataManager.LuckyDoubleBuyTime = (int)Norvario.SDK.Tools.Timestamp() + 7200;
            Window_1Buy1.OpenWindow();
            GameAnalysis.LuckyEvent("买一送一");
        }
        else if (GetLuckyID == 6)
        {
            UIRoot.Instance.ShowFloatingText("获得1" + str);
            DataManager.Gold += 1;
            GameAnalysis.LuckyEvent("1金币");
        }
        // Sent after every result, which also makes Window_Select recompute its locks.
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
    }

    private float GetCurClockwiseAngle()
    {
        // Converts Unity's z angle to a clockwise one, e.g. z 30 gives 330 and z 0 gives 0.
        return (360 - this.node.eulerAngles.z) % 360;
    }

    public void OnStartClick()
    {
        SoundManager.BtnEffect();
        // The count drops before the spin. The label updates only while the count stays at or
        // above zero.
        DataManager.LuckyCount--;
        if (DataManager.LuckyCount >= 0)
        {
            m_SyCountText.text = "剩余抽奖次数:" + DataManager.LuckyCount;
        }

        CurState = State.Start;
        _time = 0;
        // OnStopClick picks the result three seconds later; until then the wheel only accelerates.
        Invoke("OnStopClick", 3);
    }
    private void OnStopClick()
    {
        // Seeding from the timestamp resets Unity's shared random state on every spin.
        UnityEngine.Random.InitState((int)Norvario.SDK.Tools.Timestamp());
        // Thresholds on a 0 to 100 roll set the odds: below 0.1 gives ID 1 (0.1 %), below 1 gives
        // ID 2 (0.9 %) and below 9.9 gives ID 3 (8.9 %). Below 15 gives ID 4 (5.1 %), below 25
        // gives ID 5 (10 %), and anything else gives ID 6 (75 %). Branches 2 to 6 draw rot from a
        // fixed angle range for that prize.
        float i = UnityEngine.Random.Range(0, 100f);
        int rot = 0;
        if (i < 0.1f)
        {
            int index = UnityEngine.Random.Range(0, 60);
            int angle = 30 - index;
            rot = (angle + 360) / 360;
            GetLuckyID = 1;
        }
        else if (i < 1)//5金币
        {
            rot = UnityEngine.Random.Range(90, 145);
            GetLuckyID = 2;
        }
        else if (i < 9.9f)//谢谢
        {
            rot = UnityEngine.Random.Range(215, 265);
            GetLuckyID = 3;
        }
        else if (i < 15f)//2
        {
            rot = UnityEngine.Random.Range(275, 325);
            GetLuckyID = 4;
        }
        else if (i < 25f)//买一送一
        {
            rot = UnityEngine.Random.Range(155, 205);
            GetLuckyID = 5;
        }
        else//1
        {
            rot = UnityEngine.Random.Range(35, 85);
            GetLuckyID = 6;
        }
        try
        {
            EndAngle = rot;
        }
        catch
        {
            EndAngle = 0;
        }
        // Prepared keeps the wheel at full speed until Update switches it to End.
        CurState = State.Prepared;
    }

    public void Btn_LockVideo()
    {
        SoundManager.BtnEffect();
        // A successful ad only reveals the start button; the spin count changes when the player
        // presses it.
        if (AdManager.Instance.IsRewardAdOK)
        {
            AdManager.Instance.ShowRewardAd((isSuc) =>
            {
                
                if (isSuc)
                {
                    this.m_LockVidoBtn.gameObject.SetActive(false);
                    this.m_BtnStart.gameObject.SetActive(true);
                }
                else
                {
                    UIRoot.Instance.ShowFloatingText("广告还未准备好或播放错误");
                }
            });
        }
        else
        {
            UIRoot.Instance.ShowFloatingText("广告还未准备好");
        }
    }

    /// <summary>
    /// Sets a random stop angle without choosing a prize ID.
    /// </summary>
    private void OnRandomClick()
    {
        EndAngle = UnityEngine.Random.Range(0, 360f);
        CurState = State.Prepared;
    }

    public static Window_Lucky OpenWindow(int type = 2)
    {
        var w = Game.WindowManager.Instance.OpenWindow<Window_Lucky>(Game.WindowName.Window_Lucky);
        // Open sets m_Type to 2, and SetType then overrides it with the requested type.
        w.SetType(type);
        return w;
    }
}
