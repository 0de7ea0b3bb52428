/*
 * Sends named events to registered callbacks, keyed by the enum value's name string. Observers are
 * grouped under that name, removed by the object given at registration, and called in registration
 * order when the event fires.
 */
using System.Collections.Generic;
using System;
public class NotificationCenter
{
    static NotificationCenter m_Instance;
    public static NotificationCenter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NotificationCenter();
            }
            return m_Instance;
        }
    }

    Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

    /// <summary>
    /// Duplicates are not checked, so registering the same action twice makes it run twice per
    /// event.
    /// </summary>
    public void addObserver(Action<object> action, object regTaget, NotificationName enumName)
    {
        string name = enumName.ToString();
        NotCenterStruct mNotCenterStruct = new NotCenterStruct();
        mNotCenterStruct.regTaget = regTaget;
        mNotCenterStruct.action = action;
        if (notifyDic.ContainsKey(name))
        {
            notifyDic[name].Add(mNotCenterStruct);
        }
        else
        {
            List<NotCenterStruct> lstNotCenterStruct = new List<NotCenterStruct>();
            lstNotCenterStruct.Add(mNotCenterStruct);
            notifyDic.Add(name, lstNotCenterStruct);
        }
    }

    public void RemoveObserver(object regTaget)
    {
        foreach (KeyValuePair<string, List<NotCenterStruct>> item in notifyDic)
        {

            List<NotCenterStruct> lst = item.Value;
            // Walking backward keeps indices valid across RemoveAt; matching is by reference, and
            // emptied lists stay in the dictionary.
            for (int i = lst.Count - 1; i >= 0; i--)
            {
                if (lst[i].regTaget == regTaget)
                {
                    lst.RemoveAt(i);
                }
            }
        }
    }

    public void DoNotificationCenter(NotificationName enumName, object args =null)
    {
        string name = enumName.ToString();
        // Firing an event that nobody registered does nothing.
        if (notifyDic.ContainsKey(name))
        {
            // A copy, so a listener may add or remove observers while it is notified.
            new List<NotCenterStruct>(notifyDic[name]).ForEach(listener => {
                listener.action(args);
            });
        }
    }

}
