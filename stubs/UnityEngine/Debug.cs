// Stand-in for the Unity engine: Debug and its logger (to standard error unless Debug.unityLogger.logEnabled is false), UnityException.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's LogType, there is no Assert (value 1); the other four values match Unity's.
	/// </summary>
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
		void Log(LogType logType, object message);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;

		public void Log(LogType logType, object message)
		{
			if (!logEnabled)
				return;
			string prefix = logType == LogType.Log ? "" : logType + ": ";
			Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger();

		public static void Log(object message)
		{
			unityLogger.Log(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			unityLogger.Log(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			unityLogger.Log(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			unityLogger.Log(LogType.Exception, exception);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
