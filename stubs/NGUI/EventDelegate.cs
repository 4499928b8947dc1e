// Stand-in for NGUI's EventDelegate: a method named on a target, as the inspector wires it.
using System;
using System.Collections.Generic;
using UnityEngine;

// Serializable as in NGUI, so that a copy made by Instantiate calls the copy's component.
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour _Target, string _MethodName)
	{
		target = _Target;
		methodName = _MethodName;
	}

	public void Execute()
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
			target.SendMessage(methodName);
	}

	public static void Execute(List<EventDelegate> _List)
	{
		if (_List == null)
			return;

		for (int i = 0; i < _List.Count; i++)
		{
			if (_List[i] != null)
				_List[i].Execute();
		}
	}
}
