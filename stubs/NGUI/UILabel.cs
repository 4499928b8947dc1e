// Stand-in for NGUI's UILabel: holds the text the game sets.
public class UILabel : UIWidget
{
	string mText = string.Empty;

	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = value == null ? string.Empty : value;
		}
	}
}
