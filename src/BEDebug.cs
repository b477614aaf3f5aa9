/*
 * Static logging helpers that send each message to both MEConsole and Unity's console. Every
 * method carries Conditional("BE_DEBUG"), so calls to it, argument evaluation included, are
 * removed when that symbol is undefined.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;

public class BEDebug
{
	[Conditional("BE_DEBUG")]
	public static void Assert(bool _condition, string _message = "Assert Failed!")
	{
		
		// Logs only when the condition is false, and only to Unity's error log, not to MEConsole.
		if (_condition)
			return;

		UnityEngine.Debug.LogError(_message);
	}

	[Conditional("BE_DEBUG")]
	public static void Log(object _message, bool a_debuglog = false)
	{
		// a_debuglog is passed through to MEConsole only; Unity's log does not receive it.
		MEConsole.Log(_message, a_debuglog);
		UnityEngine.Debug.Log(_message);
	}

	[Conditional("BE_DEBUG")]
	public static void LogError(object _message)
	{
		MEConsole.Log(_message);
		UnityEngine.Debug.LogError(_message);
	}

	[Conditional("BE_DEBUG")]
	public static void LogError(object _message, UnityEngine.Object _context)
	{
		MEConsole.Log(_message);
		UnityEngine.Debug.LogError(_message, _context);
	}

	[Conditional("BE_DEBUG")]
	public static void LogWarning(object _message)
	{
		MEConsole.Log(_message);
		UnityEngine.Debug.LogWarning(_message);
	}

	[Conditional("BE_DEBUG")]
	public static void LogWarning(object _message, UnityEngine.Object _context)
	{
		MEConsole.Log(_message);
		UnityEngine.Debug.LogWarning(_message, _context);
	}

	[Conditional("BE_DEBUG")]
	public static void PrintStack()
	{
		string stack = string.Empty;

		StackTrace stackTrace = new StackTrace();           // get call stack
		StackFrame[] stackFrames = stackTrace.GetFrames();
		MEConsole.Log("stack size : " + stackFrames.Length);


		foreach (StackFrame stackFrame in stackFrames)
		{
			stack += stackFrame.GetMethod().Name + "\n";      // write method name
		}

		// Logs the StackTrace text itself, whose frames start at PrintStack.
		MEConsole.Log("Stack : " + stackTrace);         // write call stack

	}
}
