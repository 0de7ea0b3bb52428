/*
 * Shows the time left on the buy-one-get-one offer and leads to the store.
 * DataManager.LuckyDoubleBuyTime holds the offer's end as a timestamp. E.g. Window_Lucky sets it
 * to now + 7200, which gives two hours.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class Window_1Buy1 : WindowBase {

    public Text m_OverTime;

    public void Btn_GoShop()
    {
        // GameID 1 opens the Window_Store1 variant.
        if(GameManager.Instance.GameID!=1)
        Game.WindowManager.Instance.OpenWindow<Window_Store>(Game.WindowName.Window_Store);
        else
            Game.WindowManager.Instance.OpenWindow<Window_Store>(Game.WindowName.Window_Store1);
        Close();
    }

    public override void Open()
    {
        base.Open();
        // Cancelling first keeps repeated Open calls from stacking timers. The immediate call
        // fills the label without waiting a second.
        CancelInvoke("StrarTimeDown");
        InvokeRepeating("StrarTimeDown", 1, 1);
        StrarTimeDown();

    }

    private void StrarTimeDown()
    {
        // A negative end time stops the countdown.
        if (DataManager.LuckyDoubleBuyTime < 0)
        {
            CancelInvoke("StrarTimeDown");
            return;
        }
        if (!m_OverTime.gameObject.activeInHierarchy)
        {
            m_OverTime.gameObject.SetActive(true);
        }
        int count = DataManager.LuckyDoubleBuyTime;
        count -= (int)Norvario.SDK.Tools.Timestamp();
        string s = Norvario.SDK.Tools.FormatTime(count);
        m_OverTime.text = s;

    }

    public static Window_1Buy1 OpenWindow()
    {
        return Game.WindowManager.Instance.OpenWindow<Window_1Buy1>(Game.WindowName.Window_1Buy1);
    }

}
