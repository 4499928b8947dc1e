// Stand-in for UnityEngine.SceneManagement, UnityEngine.Events and UnityEngine.AI.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 _Arg0);
	public delegate void UnityAction<T0, T1>(T0 _Arg0, T1 _Arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>
	/// Empty in this stub, while Unity's AsyncOperation has isDone, progress and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : UnityEngine.YieldInstruction
	{
	}

	public static class SceneManager
	{
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>
		/// The scene loads at the end of the frame.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string _Name)
		{
			Engine.RequestScene(_Name);
			return new AsyncOperation();
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine._ActiveScene };
		}

		internal static void RaiseLoaded(string _Name)
		{
			if (sceneLoaded != null)
				sceneLoaded(new Scene { name = _Name }, LoadSceneMode.Single);
		}

		internal static void ClearHandlers()
		{
			sceneLoaded = null;
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>
	/// Walks its object straight to the destination at its speed; there is no nav mesh.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool isStopped;
		private Vector3 _Destination;
		private bool _HasPath;

		public Vector3 destination
		{
			get { return _Destination; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 _Target)
		{
			_Destination = _Target;
			_HasPath = true;
			isStopped = false;
			return true;
		}

		public float remainingDistance
		{
			get { return _HasPath ? Vector3.Distance(transform.position, _Destination) : 0; }
		}

		public void ResetPath()
		{
			_HasPath = false;
		}

		private void Update()
		{
			if (!_HasPath || isStopped)
				return;
			Vector3 pos = transform.position;
			if (Vector3.Distance(pos, _Destination) <= stoppingDistance)
				return;
			Vector3 dir = _Destination - pos;
			dir.y = 0;
			if (dir.sqrMagnitude > 1e-6f)
				transform.LookAt(transform.position + dir);
			transform.position = Vector3.MoveTowards(pos, _Destination, speed * Time.deltaTime);
		}
	}
}
