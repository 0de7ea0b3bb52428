/*
 * Lazily creates one T per closed generic type on first access to Instance, using double-checked
 * locking. The unlocked null check skips the lock after creation, and the locked check stops two
 * threads from each creating an instance.
 */
using System;

/// <summary>
/// 单例基类，增加类约束保证除非调用无参构造，否则不可实例化。
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance;
    private static readonly object syslock = new object();
    /// <summary>
    /// 为实例化的变量添加属性
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        // Calls T's public parameterless constructor, which the new() constraint
                        // requires.
                        _instance = Activator.CreateInstance<T>();
                    }
                }
            }
            return _instance;
        }
    }
}
