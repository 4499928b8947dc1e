// Stand-in for the UniClipboard plug-in: the clipboard is a string kept in memory.
public static class UniClipboard
{
	static string mText = string.Empty;

	public static void SetText(string str)
	{
		mText = str;
	}

	public static string GetText()
	{
		return mText;
	}
}
