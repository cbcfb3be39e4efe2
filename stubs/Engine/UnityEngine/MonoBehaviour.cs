// Stand-in for UnityEngine.MonoBehaviour (Unity engine) and its yield instructions: coroutines (by IEnumerator or by
// method name) and Invoke/InvokeRepeating by method name, run by the frame loop in EngineHost.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)EngineHost.Call(this, m, value);
			return e == null ? null : StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go != null && !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = this;
			c.stack.Push(routine);
			EngineHost.coroutines.Add(c);
			EngineHost.Run(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.coroutines) if (c.owner == (object)this) c.done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.Invocation i = new EngineHost.Invocation();
			i.owner = this;
			i.name = methodName;
			i.at = EngineHost.time + time;
			// Any rate is accepted: a negative one makes a single call, and a rate below one frame
			// repeats once per Step. Unity's InvokeRepeating logs an error for a repeat rate of
			// 0.00001 or less.
			i.rate = repeatRate;
			EngineHost.invokes.Add(i);
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == (object)this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName); }

		public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == (object)this); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == (object)this && i.name == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 straight to 1 when the operation finishes, while Unity reports
		/// values in between while loading.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}
}
