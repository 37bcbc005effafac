// Stand-in for the Unity engine: Animator, AnimatorStateInfo, Animation. No clips run; the states played and the bool and float parameters set are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;

		public bool IsName(string name)
		{
			return m_Name != null && m_Name == name;
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1F;

		[System.NonSerialized] Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		[System.NonSerialized] Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		// per layer: the state last played and where in it
		[System.NonSerialized] Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		// layer -1 is the first layer; normalizedTime -Infinity starts a new state at 0 and keeps the place in the same one.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0)
				layer = 0;
			AnimatorStateInfo info;
			m_States.TryGetValue(layer, out info);
			if (float.IsNegativeInfinity(normalizedTime))
				normalizedTime = info.m_Name == stateName ? info.m_NormalizedTime : 0F;
			info.m_Name = stateName;
			info.m_NormalizedTime = normalizedTime;
			m_States[layer] = info;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			m_States.TryGetValue(layerIndex, out info);
			return info;
		}

		// Steps the state machine at once; with no clips or transitions here, the states stay as played.
		public void Update(float deltaTime)
		{
		}

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public void SetInteger(string name, int value) { }
		public void SetLayerWeight(int layerIndex, float weight) { }

		public bool GetBool(string name)
		{
			bool v;
			return m_Bools.TryGetValue(name, out v) && v;
		}

		public float GetFloat(string name)
		{
			float v;
			return m_Floats.TryGetValue(name, out v) ? v : 0F;
		}
	}

	// The legacy animation component: no clip runs, so playing and stopping change nothing.
	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}

		public void Stop()
		{
		}
	}
}
