// Stand-in for the AndroidNative plug-in's message box: the message is printed instead.
using UnityEngine;

public static class AndroidNative
{
	public static void showMessage(string title, string message, string ok)
	{
		Debug.Log(title + ": " + message + " [" + ok + "]");
	}
}
