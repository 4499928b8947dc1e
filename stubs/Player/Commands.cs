// Stand-in for the phone's touch screen and back key: the console's commands, and the print of
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Commands
	{
		/// <summary>
		/// Runs one console line; false ends the program.
		/// </summary>
		public static bool Execute(string _Line)
		{
			string[] words = _Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;

			switch (words[0])
			{
				case "quit":
					return false;
				case "screen":
					Console.WriteLine(Screen());
					return true;
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					Console.WriteLine(Screen());
					return true;
				case "back":
					Input.Press(KeyCode.Escape);
					break;
				default:
					string error = Tap(words);
					if (error != null)
					{
						Console.WriteLine(error);
						return true;
					}
					break;
			}

			Engine.Run(Program.CommandSpan);
			Console.WriteLine(Screen());
			return true;
		}

		/// <summary>
		/// `Manager Method [argument]`, `Manager row Method [argument]`, `Manager input n text`,
		/// `Manager slider n value` (a drag to a value from 0 to 1) or `Manager select n item` (a choice
		/// of a popup list); returns an error text, or null. Only what a player could tap is tapped:
		/// not a closed popup, a hidden row, a handler whose buttons are all off or hidden, or what
		/// the tutorial's overlay covers.
		/// </summary>
		public static string Tap(string[] _Words)
		{
			MonoBehaviour manager = Engine.FindAll<MonoBehaviour>(false).FirstOrDefault(c => c.GetType().Name == _Words[0] && Shown(c));
			if (manager == null)
				return "Nothing called " + _Words[0] + " is on the screen.";
			if (_Words.Length < 2)
				return "Usage: " + _Words[0] + " <Method> [argument]";

			if (_Words[1] == "input" && _Words.Length >= 3)
			{
				UIInput[] inputs = manager.GetComponentsInChildren<UIInput>();
				int n = int.Parse(_Words[2]);
				if (n >= inputs.Length)
					return _Words[0] + " has no input " + n + ".";
				inputs[n].value = string.Join(" ", _Words.Skip(3));
				return null;
			}

			if (_Words[1] == "slider" && _Words.Length == 4)
			{
				UISlider[] sliders = manager.GetComponentsInChildren<UISlider>();
				int n = int.Parse(_Words[2]);
				if (n >= sliders.Length)
					return _Words[0] + " has no slider " + n + ".";
				sliders[n].value = float.Parse(_Words[3], CultureInfo.InvariantCulture);
				return null;
			}

			if (_Words[1] == "select" && _Words.Length >= 3)
			{
				UIPopupList[] lists = manager.GetComponentsInChildren<UIPopupList>();
				int n = int.Parse(_Words[2]);
				string item = string.Join(" ", _Words.Skip(3));
				if (n >= lists.Length || !lists[n].items.Contains(item))
					return _Words[0] + " has no list " + n + " offering " + item + ".";
				lists[n].value = item;
				return null;
			}

			GameObject target = manager.gameObject;
			int first = 1;
			if (int.TryParse(_Words[1], out int row) && _Words.Length >= 3)
			{
				string method = _Words[2];
				List<Component> rows = manager.GetComponentsInChildren<MonoBehaviour>()
					.Where(c => c != manager && HasMethod(c.GetType(), method)).Cast<Component>().ToList();
				if (row >= rows.Count)
					return _Words[0] + " has no row " + row + " with " + method + ".";
				if (!Shown(rows[row]))
					return _Words[0] + "'s row " + row + " is not on the screen.";
				target = rows[row].gameObject;
				first = 2;
			}

			string handler = _Words[first];
			List<UIButton> buttons = Engine.FindAll<UIButton>(true)
				.Where(b => b.onClick.Any(d => d.target != null && d.target.gameObject == target && d.methodName == handler)).ToList();
			if (buttons.Count > 0 && !buttons.Any(b => b.isEnabled && b.gameObject.activeInHierarchy))
				return _Words[0] + "'s button for " + handler + " is off.";
			// The tutorial's overlay covers the scene and the bottom bar, all but the button its step
			// lifts above it; the open popups were opened by the step.
			TutorialMgr tutorial = Overlay();
			if (tutorial != null && manager.transform.root != tutorial.transform
				&& !OpenPopups().Contains(manager.transform.root.gameObject) && !buttons.Any(b => b.transform.root == tutorial.transform))
				return _Words[0] + " is under the tutorial's overlay.";

			if (_Words.Length > first + 1)
				target.SendMessage(_Words[first], string.Join(" ", _Words.Skip(first + 1)));
			else
				target.SendMessage(_Words[first]);
			return null;
		}

		/// <summary>
		/// A popup whose panels are all hidden is closed, a row whose content is hidden is empty:
		/// neither is on the screen.
		/// </summary>
		private static bool Shown(Component _Component)
		{
			switch (_Component.GetType().GetField("_Visible")?.GetValue(_Component))
			{
				case GameObject[] panels:
					return panels.Length == 0 || panels.Any(p => p != null && p.activeSelf);
				case GameObject content:
					return content.activeSelf;
			}
			return true;
		}

		private static bool HasMethod(Type _Type, string _Name)
		{
			for (Type t = _Type; t != null; t = t.BaseType)
				if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == _Name))
					return true;
			return false;
		}

		/// <summary>
		/// The scene's name, then each open screen (the scene's own objects, then each open popup,
		/// top last) with the text of its visible labels and its visible sprites and buttons.
		/// </summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]");

			// The bottom bar, which is on no popup stack, shows with the scene's own objects.
			List<GameObject> popups = OpenPopups();
			foreach (GameObject root in Engine.Roots())
				if (!popups.Contains(root) && (!IsPopup(root) || root.GetComponent<BottomUIMgr>() is BottomUIMgr bar && Shown(bar)))
					Print(sb, root, false);
			foreach (GameObject popup in popups)
				Print(sb, popup, true);
			// The tutorial's overlay, above every popup, with the button it points at.
			TutorialMgr tutorial = Overlay();
			if (tutorial != null)
				Print(sb, tutorial.gameObject, true);
			return sb.ToString().TrimEnd();
		}

		/// <summary>
		/// The tutorial, while its overlay shows; else null.
		/// </summary>
		private static TutorialMgr Overlay()
		{
			TutorialMgr tutorial = Engine.FindAll<TutorialMgr>(false).FirstOrDefault();
			return tutorial != null && tutorial._Visible[0].activeSelf ? tutorial : null;
		}

		private static List<GameObject> OpenPopups()
		{
			PopupMgr popupMgr = Engine.FindAll<PopupMgr>(false).FirstOrDefault();
			if (popupMgr == null)
				return new List<GameObject>();
			FieldInfo f = typeof(PopupMgr).GetField("_PopupList", BindingFlags.Instance | BindingFlags.NonPublic);
			return ((List<GameObject>)f.GetValue(popupMgr)).Where(go => go != null).ToList();
		}

		private static bool IsPopup(GameObject _Obj)
		{
			foreach (MonoBehaviour c in _Obj.GetComponents<MonoBehaviour>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(NormalPopup<>))
						return true;
			return false;
		}

		private static void Print(StringBuilder _Sb, GameObject _Obj, bool _Always)
		{
			List<string> lines = new List<string>();
			foreach (MonoBehaviour c in _Obj.GetComponentsInChildren<MonoBehaviour>())
			{
				switch (c)
				{
					case UILabel label when !string.IsNullOrWhiteSpace(label.text):
						lines.Add("  " + label.text.Trim().Replace("\n", " / "));
						break;
					case UIButton button:
						// The game also marks a button off by its sprite (Button_006, Button_007).
						bool off = !button.isEnabled || button.normalSprite == "Button_006" || button.normalSprite == "Button_007";
						lines.Add("  [" + button.name + (string.IsNullOrEmpty(button.normalSprite) ? "" : " " + button.normalSprite) + (off ? ": off" : "") + "]");
						break;
					case UIPopupList list when list.value != null:
						lines.Add("  [" + list.name + ": " + list.value + "]");
						break;
					case UISprite sprite when !string.IsNullOrEmpty(sprite.spriteName) && sprite.spriteName != "Empty":
						lines.Add("  <" + sprite.spriteName + ">");
						break;
				}
			}
			if (lines.Count == 0 && !_Always)
				return;
			_Sb.AppendLine("== " + _Obj.name);
			foreach (string line in lines)
				_Sb.AppendLine(line);
		}
	}
}
