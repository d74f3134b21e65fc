// Stand-in for UnityEngine.Debug, ILogger and LogType: messages go to standard error (one line each, warnings and
// errors prefixed) and, on the main thread, to Application.logMessageReceived; nothing at all while
// Debug.logger.logEnabled is false.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>
	/// In this stub the interface has only logEnabled. Unity's ILogger also carries logHandler,
	/// filterLogType, IsLogTypeAllowed and the Log methods.
	/// </summary>
	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
	}

	public static class Debug
	{
		static readonly Logger s_Logger = new Logger();
		static readonly object s_Lock = new object();

		public static ILogger logger { get { return s_Logger; } }

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }

		public static void LogException(Exception exception)
		{
			if (!s_Logger.logEnabled || exception == null) return;
			string condition = exception.GetType().Name + ": " + exception.Message;
			Emit(LogType.Exception, condition, exception.StackTrace ?? "", exception.ToString());
		}

		static void Write(LogType type, object message)
		{
			if (!s_Logger.logEnabled) return;
			string text = message == null ? "Null" : message.ToString();
			string stack = "";
			if (Application.HasLogListeners && Engine.IsMainThread)
				stack = new StackTrace(2, false).ToString();
			Emit(type, text, stack, null);
		}

		static void Emit(LogType type, string condition, string stackTrace, string printed)
		{
			string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : type == LogType.Exception ? "" : "Error: ";
			lock (s_Lock)
				Console.Error.WriteLine(prefix + (printed ?? condition));
			if (Engine.IsMainThread)
				Application.RaiseLog(condition, stackTrace, type);
		}

		internal static void Reset() { s_Logger.logEnabled = true; }
	}
}
