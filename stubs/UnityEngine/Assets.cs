// Stand-in for Unity's assets and the components that play them: Resources, TextAsset, textures,
// materials, shaders, Animation, Animator, AudioSource, ParticleSystem, Renderer and Collider.
// Art is not here: a texture is blank and a clip or particle effect only lasts its length.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// Where the files of src/Resources are copied beside the program.
		/// </summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// A file under Resources comes back as a TextAsset, a Textures/ path as a blank texture, a
		/// Prefab/ path as the scene table's placeholder prefab.
		/// </summary>
		public static Object Load(string _Path)
		{
			if (_Path.StartsWith("Textures/"))
				return new Texture2D { name = Path.GetFileName(_Path) };
			if (_Path.StartsWith("Prefab/"))
				return Player.SceneTable.Prefab(_Path);
			string file = Path.Combine(Root, _Path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
				if (found.Length == 0)
					return null;
				file = found[0];
			}
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(_Path) };
		}

		public static T Load<T>(string _Path) where T : Object
		{
			return Load(_Path) as T;
		}

		public static void UnloadAsset(Object _Asset)
		{
		}
	}

	public class TextAsset : Object
	{
		private string _Text;

		public TextAsset()
		{
		}

		public TextAsset(string _Text)
		{
			this._Text = _Text;
		}

		public string text
		{
			get { return _Text; }
		}

		public override string ToString()
		{
			return _Text;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
	}

	public class Shader : Object
	{
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float length = 1;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[] { new AnimationClip() };
	}

	/// <summary>
	/// Legacy animation: a clip plays for its length of game time.
	/// </summary>
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _States = new Dictionary<string, AnimationState>();
		private string _Clip;
		private float _End;

		public AnimationState this[string _Name]
		{
			get
			{
				if (!_States.TryGetValue(_Name, out AnimationState state))
					_States[_Name] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying
		{
			get { return _Clip != null && Time.time < _End; }
		}

		public bool IsPlaying(string _Name)
		{
			return isPlaying && _Clip == _Name;
		}

		public bool Play(string _Name)
		{
			_Clip = _Name;
			_End = Time.time + this[_Name].length;
			return true;
		}

		public void Stop()
		{
			_Clip = null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string _Name;

		public bool IsName(string _Name)
		{
			return this._Name == _Name;
		}
	}

	/// <summary>
	/// Keeps the state it was told to play and its parameters.
	/// </summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
		private readonly Dictionary<string, object> _Parameters = new Dictionary<string, object>();
		private string _State = string.Empty;

		public void Play(int _StateHash)
		{
			_State = _StateHash.ToString();
		}

		public void Play(string _StateName)
		{
			_State = _StateName;
		}

		public void SetBool(string _Name, bool _Value)
		{
			_Parameters[_Name] = _Value;
		}

		public void SetInteger(string _Name, int _Value)
		{
			_Parameters[_Name] = _Value;
		}

		public void SetTrigger(string _Name)
		{
			_Parameters[_Name] = true;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _LayerIndex)
		{
			return new AnimatorStateInfo { _Name = _State };
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	/// <summary>
	/// A particle effect plays for its duration of game time, then stops.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration = 0.5f;
		private float _End = -1;

		public bool isPlaying
		{
			get { return Time.time < _End; }
		}

		public bool isStopped
		{
			get { return !isPlaying; }
		}

		public void Play()
		{
			_End = Time.time + duration;
		}

		public void Play(bool _WithChildren)
		{
			Play();
		}

		public void Stop()
		{
			_End = -1;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
	}

	public class Camera : Behaviour
	{
	}

	public static class GUILayout
	{
		public static void Space(int _Pixels)
		{
		}
	}
}
