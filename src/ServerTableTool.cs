/*
 * Uploads a gacha table to the server. It reads a CSV named by _Input[1] and collects its type, ID
 * and count columns. It then wraps them with the table name from _Input[0] as JSON, encrypts the
 * result with _Key and posts it to an address taken from ConfigMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ServerTableTool : MonoBehaviour
{
	public UIInput[] _Input;

	public string _Path;

	public string _Key;

	List<int> _Type  = new List<int>();
	List<int> _ID 	 = new List<int>();
	List<int> _Cnt 	 = new List<int>();

	void Start()
	{
		SingleTon<ConfigMgr>.Instance.LoadConfig();
	}

	public void Click_Upload()
	{
		_Type.Clear();
		_ID.Clear();
		_Cnt.Clear();

		// The path is Application.dataPath, then _Path, then the name typed in _Input[1], then
		// .csv, with no separators added.
		string _FilePath = Application.dataPath+_Path+_Input[1].value+".csv";

		if(File.Exists(_FilePath) == false)
		{
			Debug.LogError(_FilePath+" is not exist.");
			return;
		}

		StreamReader _FReader = new StreamReader(new FileStream(_FilePath, FileMode.Open));

		int 	_Idx 	= 0;
		int 	 Row 	= 0;

		while(true)
		{
			string _Line = _FReader.ReadLine();

			if(_Line == null)
				break;

			string[] Splits = _Line.Split(',');

			// Row 0 is a header and is skipped. In later rows column 0 is ignored and columns 1 to
			// 3 are parsed as type, ID and count.
			if(Row != 0)
			{
				_Idx = 0;
				++_Idx;
				_Type.Add(int.Parse(Splits[_Idx++]));
				_ID.Add(int.Parse(Splits[_Idx++]));
				_Cnt.Add(int.Parse(Splits[_Idx++]));
			}

			++Row;
		}

		_FReader.Close();

		Hashtable _Hashtable = new Hashtable()
		{
			{"Table"		, _Input[0].value	}, 
			{"G_Type"		, _Type.ToArray()	},
			{"G_ID"			, _ID.ToArray()		}, 
			{"G_Cnt"		, _Cnt.ToArray()	}
		};

		string _EncryptString = CryptUtil.AESEncryptString(MiniJSON.jsonEncode(_Hashtable), _Key);

		WWWForm _Form = new WWWForm();

		_Form.AddField("Data", _EncryptString);

		StartCoroutine(Post(_Form));
	}

	IEnumerator Post(WWWForm _Form)
	{
		// The server is the login server index saved in PrefsMgr, or entry 2 when ConfigMgr is in
		// test mode.
		string strURL = string.Format("{0}InsertGachaTable.php", SingleTon<ConfigMgr>.Instance.GetIP(SingleTon<PrefsMgr>.Instance.GetLoginServer()));

		WWW www = new WWW(strURL, _Form);

		do
		{
			yield return null;
		}
		while(!www.isDone);

		if(www.error != null)
		{
			Debug.LogError(www.error);
		}
		else
		{
			Debug.Log("GachaTable was uploaded.");
		}

		www.Dispose();

		yield return null;
	}
}
