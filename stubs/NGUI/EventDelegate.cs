// Stand-in for NGUI's EventDelegate: a callback in a list, optionally run once.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	Callback mCallback;
	// A target and method name set in the scene; kept as fields so Instantiate remaps the target.
	[UnityEngine.SerializeField] UnityEngine.MonoBehaviour mTarget;
	[UnityEngine.SerializeField] string mMethodName;

	public EventDelegate() { }

	public EventDelegate(UnityEngine.MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null && mTarget != null)
		{
			System.Reflection.MethodInfo method = mTarget.GetType().GetMethod(mMethodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			// A method with parameters gets their default values, as an inspector-set delegate would.
			System.Reflection.ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
			}
			method.Invoke(mTarget, args);
			return true;
		}
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		int i = IndexOf(list, callback);
		if (i >= 0)
		{
			return list[i];
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	// Re-adds a kept delegate (UITweener, after running its onFinished list).
	internal static void Add(List<EventDelegate> list, EventDelegate ed)
	{
		if (IndexOf(list, ed.mCallback) < 0)
		{
			list.Add(ed);
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		int i = IndexOf(list, callback);
		if (i >= 0)
		{
			list.RemoveAt(i);
		}
		return i >= 0;
	}

	static int IndexOf(List<EventDelegate> list, Callback callback)
	{
		return list.FindIndex(delegate(EventDelegate ed) { return ed != null && Equals(ed.mCallback, callback); });
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				// An exception from a callback leaves this loop and reaches the caller, whereas
				// NGUI catches and logs it and goes on.
				del.Execute();
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}
}
