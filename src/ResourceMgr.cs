/*
 * Loads prefabs and textures from Resources using a folder-plus-number naming scheme and caches
 * each asset by name, so a given path is loaded only once. Prefabs are returned as fresh
 * instances, while textures return the cached asset itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceMgr : SingleTon<ResourceMgr>
{
	private Dictionary<string, GameObject> _Prefab = new Dictionary<string, GameObject>();
	private Dictionary<string, Texture2D> _Textures = new Dictionary<string, Texture2D>();

	public GameObject GetPrefab(string _Type, int _Num)
	{
		string name = _Type + _Num;
		string path = "Prefab/" + _Type + "/" + _Type + _Num;

		// For example, GetPrefab("Hero", 3) loads "Prefab/Hero/Hero3" under the key "Hero3". A
		// failed load is cached as null, so later calls return null without retrying.
		if (!(_Prefab.ContainsKey(name)))
			_Prefab.Add(name, Resources.Load(path) as GameObject);

		if (_Prefab[name] == null)
			return null;

		return GameObject.Instantiate(_Prefab[_Type + _Num]);
	}

	public GameObject GetPrefab(string _Type, string _Sub, int _Num)
	{
		string name = string.Format("{0}{1}{2}", _Sub, _Type, _Num);
		string path = "Prefab/" + _Type + "/" + name;

		if (!(_Prefab.ContainsKey(name)))
			_Prefab.Add(name, Resources.Load(path) as GameObject);

		if (_Prefab[name] == null)
			return null;

		return GameObject.Instantiate(_Prefab[name]);
	}

	public Texture2D GetTexture(string _Type, int _Num)
	{
		if (!(_Textures.ContainsKey(_Type + _Num)))
			_Textures.Add(_Type + _Num, Resources.Load("Textures/" + _Type + "/" + _Type + _Num) as Texture2D);

		return _Textures[_Type + _Num];
	}
}
