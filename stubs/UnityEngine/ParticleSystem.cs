// Stand-in for the Unity engine: ParticleSystem. No particles; the play state is kept on simulated time.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// As Unity's main module: a system that does not loop stops by itself duration seconds after it starts.
		// A view may set these for an effect that must end (scripts such as EffectCtr wait for isStopped).
		public float duration = 5F;
		public bool loop = true;

		enum State { Stopped, Playing, Paused }

		[System.NonSerialized] State m_State = State.Stopped;
		[System.NonSerialized] float m_Elapsed;		// time played, while paused
		[System.NonSerialized] float m_StartTime;	// Time.time at which it would have started, while playing

		float elapsed
		{
			get { return m_State == State.Playing ? Time.time - m_StartTime : m_Elapsed; }
		}

		bool Ended
		{
			get { return !loop && m_State != State.Stopped && elapsed >= duration; }
		}

		public bool isStopped
		{
			get { return m_State == State.Stopped || Ended; }
		}

		// Starts, or goes on from a pause (as after Simulate).
		public void Play()
		{
			if (isStopped)
				m_Elapsed = 0F;
			else if (m_State == State.Playing)
				return;
			m_StartTime = Time.time - m_Elapsed;
			m_State = State.Playing;
		}

		// Restarts and runs t seconds at once, then pauses there (Unity's default arguments).
		public void Simulate(float t)
		{
			m_Elapsed = t;
			m_State = State.Paused;
		}
	}
}
