using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延时调用
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    /// <summary>
    /// 延时调用类对象
    /// </summary>
    /// 
    static CoroutineManager m_Instance;
    /// <summary>
    /// The first access adds this component to the AdManager object, so the instance lives and dies
    /// with that object. Init lets a component already placed in the scene take this role if it
    /// runs first.
    /// </summary>
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = AdManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 挂在游戏对象上时使用: serves as Instance unless one is alive already.
    /// </summary>
    public void Init()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public void AddCoroutine(string name, IEnumerator action)
    {
        //如果之前有同名的mCoroutine，先避免停止(注意：同名的操作不要错误覆盖)
        RemoveCoroutine(name);

        Coroutine mCoroutine = StartCoroutine(action);
        // Dictionary.Add throws on a duplicate key; the RemoveCoroutine call above keeps names
        // unique. An entry stays after its coroutine ends on its own, until the same name is
        // removed or added again.
        m_Coroutines.Add(name, mCoroutine);
    }
    /// <summary>
    /// 移除name的协程
    /// </summary>
    /// <param name="name"></param>
    public void RemoveCoroutine(string name)
    {
        Coroutine mCoroutine;

        if (m_Coroutines.TryGetValue(name, out mCoroutine))
        {
            StopCoroutine(mCoroutine);
            m_Coroutines.Remove(name);
        }
    }

    /// <summary>
    /// 开始延时等待方法
    /// </summary>
    /// <param name="Frame">等待多少帧</param>
    /// <param name="Action">要调用的方法</param>

    public void DelayStart(int Frame, System.Action Action)
    {
        // These coroutines run on this component, so they stop if its GameObject is disabled or
        // destroyed.
        StartCoroutine(Delay(Frame, Action));
    }
    /// <summary>
    /// 开始延时等待方法
    /// </summary>
    /// <param name="Time">等待时间</param>
    /// <param name="Action">要调用的方法</param>
    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }
    /// <summary>
    /// 延时等待方法，进行的输入延时帧数，判断是否执行方法，若判断执行，则执行对应方法。
    /// </summary>
    /// <param name="Frame">等待多少帧</param>
    /// <param name="Action">要调用的方法</param>

    private IEnumerator Delay(int Frame, System.Action Action)
    {
        // At least one frame is always waited. For example, 0 or -2 waits 1 frame and 3 waits 3
        // frames.
        int count = Frame > 1 ? Frame : 1;
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
        Action();
    }

    private IEnumerator Delay(float Time, System.Action Action)
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 holds the action back.
        yield return new WaitForSeconds(Time);
        Action();
    }

    /// <summary>
    /// 延迟调用方法
    /// </summary>
    /// <param name="Time">等待时间</param>
    /// <param name="Action">事件</param>
    public void DelayAction(float Time, System.Action Action)
    {
        DelayStart(Time, Action);
    }
}
