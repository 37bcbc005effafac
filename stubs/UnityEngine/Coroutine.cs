// Stand-in for the Unity engine: Coroutine and the yield instructions (WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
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

	/// <summary>
	/// Unlike Unity's AsyncOperation, this one has no completed event and no priority, and its
	/// progress and isDone change only when the runtime sets them during a Step.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int m_SceneIndex;
		internal float m_Progress;
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		// stops at 0.9 while allowSceneActivation is false
		public float progress
		{
			get { return m_Progress; }
		}

		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, EndOfFrame }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal bool m_Done;

		Wait m_Phase;
		int m_Frame;          // frame in which it yielded
		double m_Until;       // WaitForSeconds: game time to wait for
		Func<bool> m_Until2;  // AsyncOperation, WWW, nested routine: resumes when true

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		internal void SetWait(object y)
		{
			m_Frame = Runtime.frame;
			m_Phase = Wait.Frame;
			m_Until = 0;
			m_Until2 = null;
			if (y is WaitForSeconds w)
				m_Until = Runtime.time + w.m_Seconds;
			else if (y is WaitForEndOfFrame)
				m_Phase = Wait.EndOfFrame;
			else if (y is AsyncOperation op)
				m_Until2 = () => op.isDone;
			else if (y is Coroutine other)
				m_Until2 = () => other.m_Done;
			else if (y is CustomYieldInstruction custom)
				m_Until2 = () => !custom.keepWaiting;
			else if (y is IEnumerator nested)
			{
				Coroutine child = Runtime.StartCoroutine(m_Owner, nested);
				m_Until2 = () => child == null || child.m_Done;
			}
		}

		internal bool Ready(Wait phase)
		{
			if (phase != m_Phase)
				return false;
			if (phase == Wait.EndOfFrame)
				return true;
			if (phase == Wait.Frame && Runtime.frame <= m_Frame)
				return false;
			if (m_Until > 0 && Runtime.time + 1e-5 < m_Until)
				return false;
			return m_Until2 == null || m_Until2();
		}
	}
}
