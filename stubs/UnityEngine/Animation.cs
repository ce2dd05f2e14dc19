// Stand-in for the Unity engine's Animator, AnimationClip and AnimationEvent: Play(name) runs that clip's
// timeline on scaled time and sends each event's function to the animator's GameObject as its time passes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Motion : Object
	{
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Motion
	{
		AnimationEvent[] eventList = new AnimationEvent[0];

		public float length { get; set; }

		public AnimationEvent[] events
		{
			get { return eventList; }
			set { eventList = value ?? new AnimationEvent[0]; }
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Unity's Animator plays the states of a controller and has no clip list; here Play
		/// matches a clip by its name in this list.
		/// </summary>
		public List<AnimationClip> clips = new List<AnimationClip>();
		AnimationClip playing;
		float playTime;
		bool[] sent;

		public void Play(string stateName)
		{
			playing = clips.Find(c => c != null && c.name == stateName);
			if (playing == null)
			{
				Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
				return;
			}
			playTime = 0f;
			sent = new bool[playing.events.Length];
		}

		void Update()
		{
			if (playing == null)
				return;
			AnimationClip clip = playing;
			playTime = Mathf.Min(playTime + Time.deltaTime, clip.length);
			AnimationEvent[] events = clip.events;
			for (int i = 0; i < events.Length && i < sent.Length; i++)
			{
				if (sent[i] || events[i].time > playTime)
					continue;
				sent[i] = true;
				Fire(events[i]);
				if (playing != clip)
					return;
			}
		}

		/// <summary>
		/// An event that no component can take is dropped silently, while Unity logs an error that
		/// it has no receiver.
		/// </summary>
		void Fire(AnimationEvent e)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				if (c.destroyed)
					continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), e.functionName, 1);
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					object arg = p == typeof(AnimationEvent) ? e : p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter
						: p == typeof(int) ? e.intParameter : (object)e.objectReferenceParameter;
					Engine.Call(c, m, new object[] { arg });
					continue;
				}
				m = Engine.FindMethod(c.GetType(), e.functionName, 0);
				if (m != null)
					Engine.Call(c, m, null);
			}
		}
	}
}
