// Stand-in for NGUI's EventDelegate (the NGUI package is not to be had here): a method named on a target
// behaviour, with the arguments set in its parameters, called by reflection when a button is clicked or a tween
// finishes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    /// <summary>One argument of the call.</summary>
    public class Parameter
    {
        public UnityEngine.Object obj;
    }

    MonoBehaviour m_target;
    string m_methodName;
    Parameter[] m_parameters;
    [NonSerialized] MethodInfo m_method;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public void Set(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
        m_parameters = null;
        m_method = null;
    }

    /// <summary>The call's arguments, one for each parameter of the method.</summary>
    public Parameter[] parameters
    {
        get
        {
            if (m_parameters == null)
            {
                MethodInfo m = Method();
                int count = m == null ? 0 : m.GetParameters().Length;
                m_parameters = new Parameter[count];
                for (int i = 0; i < count; i++) m_parameters[i] = new Parameter();
            }
            return m_parameters;
        }
    }

    MethodInfo Method()
    {
        if (m_method != null || m_target == null || string.IsNullOrEmpty(m_methodName)) return m_method;
        for (Type t = m_target.GetType(); t != null && m_method == null; t = t.BaseType)
            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (mi.Name == m_methodName && !mi.ContainsGenericParameters) { m_method = mi; break; }
        return m_method;
    }

    /// <summary>Calls the method; false when its target is gone or has no such method.</summary>
    internal bool Execute()
    {
        MethodInfo m = Method();
        if (m == null || m_target == null) return false;
        object[] args = new object[m.GetParameters().Length];
        Parameter[] given = parameters;
        for (int i = 0; i < args.Length && i < given.Length; i++)
            if (given[i] != null && given[i].obj != null) args[i] = given[i].obj;
        try
        {
            m.Invoke(m_target, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    /// <summary>Calls every delegate of the list (a copy of it, so a call may change the list).</summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }

    /// <summary>Adds the delegate to the list unless the same call is in it already.</summary>
    internal static void Add(List<EventDelegate> list, EventDelegate d)
    {
        foreach (EventDelegate other in list)
            if (other == d || other != null && other.m_target == d.m_target && other.m_methodName == d.m_methodName && other.m_parameters == null && d.m_parameters == null)
                return;
        list.Add(d);
    }
}
