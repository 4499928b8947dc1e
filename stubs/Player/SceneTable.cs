// Stand-in for the scene and prefab files, which are not written: for each scene, the components
// it starts with, and the few inspector values the code reads and nothing computes (the AES keys,
// the version, the language list, the array lengths loops depend on, the row type of each scroll
// list). Everything else a scene would hold is made by SingleTon when first used.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class SceneTable
	{
		/// <summary>
		/// The port of the server stand-in, which src/Resources/Config names in every IP slot.
		/// </summary>
		public const int ServerPort = 18741;

		/// <summary>
		/// NetworkMgr's AES key (the server stand-in's too); ConfigMgr's key for the Config resource.
		/// </summary>
		public const string NetworkKey = "net-9f2c61d4b7a84e03";
		public const string ConfigKey = "cfg-5be0a3d17c294f68";

		/// <summary>
		/// Builds the named scene's objects.
		/// </summary>
		public static void Build(string _Scene)
		{
			switch (_Scene)
			{
				case "Ready":
					// The managers that live for the whole run sit in the boot scene.
					foreach (Type kept in new Type[] { typeof(SystemMgr), typeof(ConfigMgr), typeof(NetworkMgr), typeof(PrefsMgr), typeof(TableMgr), typeof(PlayerMgr), typeof(ResourceMgr), typeof(PopupMgr), typeof(ADColonyMgr) })
						new GameObject(kept.Name, typeof(DontDestroyObject), kept);
					Make(typeof(ReadyUIMgr));
					break;
				case "Title":
					Make(typeof(TitleUIMgr));
					break;
				case "Prologue":
					Make(typeof(PrologueMgr));
					Make(typeof(PrologueTextMgr));
					break;
				case "Stage":
					Make(typeof(StageUIMgr));
					break;
			}
		}

		private static Component Make(Type _Type)
		{
			return new GameObject(_Type.Name).AddComponent(_Type);
		}

		/// <summary>
		/// Sets the inspector values of a component that the scene or prefab would hold.
		/// </summary>
		public static void Inspect(Component _Component)
		{
			switch (_Component)
			{
				case ConfigMgr config:
					config._Key = ConfigKey;
					break;
				case NetworkMgr network:
					network._Key = NetworkKey;
					break;
				case ServerTableTool tool:
					tool._Key = NetworkKey;
					break;
				case SystemMgr system:
					system._LanguageList = new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Korean };
					system._Version = 1;
					break;
				case PrologueTextMgr prologue:
					// The six captions of the prologue: text id, delay, fade in, hold, fade out.
					prologue._Elements = new PrologueTextMgr.Element[6];
					for (int i = 0; i < 6; i++)
						prologue._Elements[i] = new PrologueTextMgr.Element { _LanguageIDX = 100 + i, _ShowDelay = 1, _ShowDuration = 1, _Duration = 6, _HideDuration = 1 };
					break;
				case InGameUIMgr hud:
					hud._Fade.onFinished.Add(new EventDelegate(hud, "FadeEnd"));
					break;
				case TermMgr term:
					// The tick's colours: unticked, ticked.
					term._Color = new Color[] { Color.white, new Color(0.3f, 0.8f, 0.3f, 1) };
					break;
			}

			// A popup starts closed.
			FieldInfo visible = _Component.GetType().GetField("_Visible");
			if (visible != null && visible.GetValue(_Component) is GameObject[] panels)
				foreach (GameObject panel in panels)
					panel.SetActive(false);
		}

		/// <summary>
		/// The length of a serialized array that a loop depends on, or null for the default.
		/// </summary>
		public static int? ArrayLength(Type _Owner, string _Field)
		{
			switch (_Owner.Name + "." + _Field)
			{
				case "PrologueMgr._Elements":
					return 6;
			}
			if (_Field == "_Visible")
				return 1;
			return null;
		}

		/// <summary>
		/// The placeholder prefab at a Prefab/ path, or null.
		/// </summary>
		public static GameObject Prefab(string _Path)
		{
			return null;
		}
	}
}
