/*
 * Holds five independent multicast delegate channels, one per signature: none, string, int,
 * long+int and long+string. Each overload of AddListener, RemoveListener and SendEvent touches
 * only the channel that matches its parameter types. Sending on a channel with no listeners does
 * nothing, and Clear drops every subscriber from all five channels.
 */
using UnityEngine;

public class FreeEventListener
{
    private System.Action _listeners;

    private System.Action<string> _listeners_string;

    private System.Action<int> _listeners_int;

    private System.Action<long,int> _listeners_long_int;
    
    private System.Action<long,string> _listeners_long_string;

    public void SendEvent()
    {
        if (_listeners != null)
        {
            _listeners.Invoke();
        }
    }

    /// <summary>
    /// With p_init left true, the whole parameterless channel fires at once. Listeners added
    /// earlier are called again along with the new one, which lets a subscriber read the current
    /// state immediately.
    /// </summary>
    public void AddListener(System.Action p_action,bool p_init=true)
    {
        _listeners += p_action;
        
        if (p_init)
        {
            SendEvent();
        }
    }

    public void RemoveListener(System.Action p_action)
    {
        // Removing a delegate that was never added leaves the channel unchanged.
        _listeners -= p_action;
    }

    //引用类型为string
    public void SendEvent(string p_string)
    {
        if (_listeners_string != null)
        {
            _listeners_string.Invoke(p_string);
        }
    }

    /// <summary>
    /// Unlike the parameterless overload, this one never fires on subscribe.
    /// </summary>
    public void AddListener(System.Action<string> p_action)
    {
        _listeners_string += p_action;
    }

    public void RemoveListener(System.Action<string> p_action)
    {
        _listeners_string -= p_action;
    }

    //引用类型为int
    public void SendEvent(int p_int)
    {
        if (_listeners_int != null)
        {
            _listeners_int(p_int);
        }
    }

    public void AddListener(System.Action<int> p_action)
    {
        _listeners_int += p_action;
    }

    public void RemoveListener(System.Action<int> p_action)
    {
        _listeners_int -= p_action;
    }

    //引用类型为long和int
    public void SendEvent(long p_long,int p_int)
    {
        if (_listeners_long_int != null)
        {
            _listeners_long_int(p_long,p_int);
        }
    }

    public void AddListener(System.Action<long,int> p_action)
    {
        _listeners_long_int += p_action;
    }

    public void RemoveListener(System.Action<long,int> p_action)
    {
        _listeners_long_int -= p_action;
    }

    //引用类型为long和string
    public void SendEvent(long p_long,string p_str)
    {
        if (_listeners_long_string != null)
        {
            _listeners_long_string(p_long,p_str);
        }
    }

    public void AddListener(System.Action<long,string> p_action)
    {
        _listeners_long_string += p_action;
    }

    public void RemoveListener(System.Action<long,string> p_action)
    {
        _listeners_long_string -= p_action;
    }

    public void Clear()
    {
        _listeners = null;
        _listeners_string = null;
        _listeners_int = null;
        _listeners_long_string = null;
        _listeners_long_int = null;
    }
}
