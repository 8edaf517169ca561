// Stand-in for NGUI's EventDelegate: a method of a target behaviour, called by name when a control changes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the parameterless method on the target, public or not, as the inspector hook does.
	public void Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null)
			method.Invoke(mTarget, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		// A copy, so a callback that changes the list does not break the loop.
		foreach (EventDelegate del in new List<EventDelegate>(list))
			del.Execute();
	}
}
