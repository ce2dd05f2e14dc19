// Stand-in for the Unity engine's coroutines: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine,
// AsyncOperation, and the per-frame driver of MonoBehaviour.StartCoroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Yielding one only waits a frame, because the runner has no case for it, unlike Unity, which
	/// waits until the operation is done.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Child }

		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine child;
	}

	internal static class CoroutineRunner
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static bool inEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.routine = routine;
			co.owner = owner;
			running.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Exception in " + co.owner.GetType().Name + " coroutine: " + e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			co.wait = Coroutine.Wait.NextFrame;
			if (y is WaitForSeconds)
			{
				co.wait = Coroutine.Wait.Seconds;
				co.resumeTime = Time.timeValue + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.wait = Coroutine.Wait.EndOfFrame;
				co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? Start(co.owner, (IEnumerator)y);
				if (!child.done)
				{
					co.wait = Coroutine.Wait.Child;
					co.child = child;
				}
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			foreach (Coroutine parent in running.ToArray())
				if (!parent.done && parent.wait == Coroutine.Wait.Child && parent.child == co)
					Advance(parent);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.owner == (object)owner)
				{
					co.done = true;
					running.Remove(co);
				}
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine co in running)
				co.done = true;
			running.Clear();
		}

		internal static void Resume()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done)
					continue;
				bool ready = false;
				if (co.wait == Coroutine.Wait.NextFrame)
					ready = Time.frameCount >= co.resumeFrame;
				else if (co.wait == Coroutine.Wait.Seconds)
					ready = Time.frameCount >= co.resumeFrame && Time.timeValue >= co.resumeTime - 1e-5;
				else if (co.wait == Coroutine.Wait.Child)
					ready = co.child.done;
				if (ready)
					Advance(co);
			}
		}

		internal static void ResumeEndOfFrame()
		{
			inEndOfFrame = true;
			try
			{
				foreach (Coroutine co in running.ToArray())
					if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && Time.frameCount >= co.resumeFrame)
						Advance(co);
			}
			finally
			{
				inEndOfFrame = false;
			}
		}
	}
}
