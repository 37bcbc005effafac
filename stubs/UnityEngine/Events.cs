// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent). Only listeners added at run time exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A copied object (Instantiate) gets a new event with no listeners, as in Unity for run-time listeners.
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

		protected void Add(Delegate d)
		{
			if (d != null)
				m_Listeners.Add(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Add(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in m_Listeners.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in m_Listeners.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
