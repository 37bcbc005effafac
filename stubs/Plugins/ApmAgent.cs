// Stand-in for the APM (performance monitoring) agent that LoginManager starts: there is nowhere to report to, so it only says it started.
using UnityEngine;

public static class ApmAgent
{
	public static void Init()
	{
		Debug.Log("ApmAgent: started (no monitoring server here, nothing is reported)");
	}
}
