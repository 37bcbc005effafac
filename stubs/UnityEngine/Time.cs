// Stand-in for the Unity engine: Time. Simulated: each Host.Step is one frame of 1/60 s; FixedUpdate runs at 0.02 s steps.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return Runtime.inFixed ? fixedDeltaTime : 1f / 60f; }
		}

		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		public static float time
		{
			get { return (float)(Runtime.inFixed ? Runtime.fixedTime : Runtime.time); }
		}
	}
}
