// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _Seconds;

		public WaitForSeconds(float _Seconds)
		{
			this._Seconds = _Seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float _End;

		public WaitForSecondsRealtime(float _Time)
		{
			_End = Time.realtimeSinceStartup + _Time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < _End; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _Owner;
		internal string _Name;
		internal IEnumerator _Routine;
		internal Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		internal object _Wait;
		internal float _ResumeAt;
		internal int _WaitFrame;
		internal bool _Done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator _Routine)
		{
			return Engine.StartCoroutine(this, _Routine, null);
		}

		public Coroutine StartCoroutine(string _MethodName)
		{
			return StartCoroutine(_MethodName, null);
		}

		public Coroutine StartCoroutine(string _MethodName, object _Value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), _MethodName, _Value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), _MethodName, 1 - (_Value != null ? 1 : 0));
			if (method == null)
			{
				Debug.LogError("Coroutine '" + _MethodName + "' couldn't be started on " + GetType().Name);
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { _Value } : new object[0];
			return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), _MethodName);
		}

		public void StopCoroutine(string _MethodName)
		{
			Engine.StopCoroutines(this, c => c._Name == _MethodName);
		}

		public void StopCoroutine(IEnumerator _Routine)
		{
			Engine.StopCoroutines(this, c => c._Routine == _Routine);
		}

		public void StopCoroutine(Coroutine _Routine)
		{
			Engine.StopCoroutines(this, c => c == _Routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, c => true);
		}

		public void Invoke(string _MethodName, float _Time)
		{
			Engine.Invoke(this, _MethodName, _Time, -1);
		}

		public void InvokeRepeating(string _MethodName, float _Time, float _RepeatRate)
		{
			Engine.Invoke(this, _MethodName, _Time, _RepeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this, null);
		}

		public void CancelInvoke(string _MethodName)
		{
			Engine.CancelInvoke(this, _MethodName);
		}

		public bool IsInvoking(string _MethodName)
		{
			return Engine.IsInvoking(this, _MethodName);
		}

		public static void print(object _Message)
		{
			Debug.Log(_Message == null ? "Null" : _Message.ToString());
		}
	}
}
