/*
 * Shows debug text only when _Debug is on: printed to the console in the editor, otherwise written
 * to a label, either replacing its text or appended on a new line.
 */
using UnityEngine;

public class DebugMgr : SingleTon<DebugMgr>
{
	public bool _Debug;

	public UILabel _Label;

	public void SetText(string Text, bool _Reset)
	{
		if(_Debug == false)
			return;

		if(Application.isEditor)
		{
			print(Text);
		}
		else
		{
            if (_Reset)
            {
                _Label.text = Text;
            }
            else
            {
                _Label.text += "\n";
                _Label.text += Text;
            }
		}
	}
}
