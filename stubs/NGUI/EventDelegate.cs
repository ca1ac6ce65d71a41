// Stand-in for NGUI's EventDelegate: a target script and a method name, called by reflection with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        [NonSerialized] public Type expectedType = typeof(void);
        [NonSerialized] object mValue;

        // A set value, else obj.
        public object value
        {
            get { return mValue ?? obj; }
            set { mValue = value; }
        }
    }

    // Serialized as in NGUI, so an Instantiate copy points at the copied target.
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    MethodInfo mMethod;
    bool mCached;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // One Parameter per argument of the method, filled by the caller before Execute.
    public Parameter[] parameters
    {
        get
        {
            if (!mCached) Cache();
            return mParameters;
        }
    }

    void Cache()
    {
        mCached = true;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            mMethod = t.GetMethods(flags).FirstOrDefault(m => m.Name == mMethodName);
        if (mMethod == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return;
        }
        ParameterInfo[] infos = mMethod.GetParameters();
        if (infos.Length == 0) return;
        if (mParameters == null || mParameters.Length != infos.Length)
        {
            mParameters = new Parameter[infos.Length];
            for (int i = 0; i < infos.Length; ++i) mParameters[i] = new Parameter();
        }
        for (int i = 0; i < infos.Length; ++i) mParameters[i].expectedType = infos[i].ParameterType;
    }

    public bool Execute()
    {
        if (!mCached) Cache();
        if (mMethod == null) return false;
        object[] args = mParameters == null ? null : mParameters.Select(p => p.value).ToArray();
        mMethod.Invoke(mTarget, args);
        return true;
    }

    // Calls each delegate in turn; an exception is logged and the rest still run, as in NGUI.
    static public void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex) { Debug.LogException(ex.InnerException ?? ex); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
            }
            ++i;
        }
    }
}
