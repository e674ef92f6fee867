// Stand-in for the engine (UnityEngine): Debug, printing each message with its frame number and keeping it in EngineHost.Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.WriteLog(message.ToString());
		}

		public static void LogWarning(object message)
		{
			EngineHost.WriteLog(message.ToString());
		}

		public static void LogException(Exception exception)
		{
			EngineHost.WriteLog(exception.ToString());
		}
	}
}
