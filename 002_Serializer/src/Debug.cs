/*
 * Replaces UnityEngine.Debug for code in the global namespace, because a type in the global
 * namespace is found before one imported by a using directive. Log, LogInfo and LogWarning print
 * only in debug builds. LogError always prints, and LogException reports just the exception
 * message as an error.
 */
using System;
using UnityEngine;

public static class Debug
{
	public static void LogInfo(string message, UnityEngine.Object obj = null)
	{
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log(message, obj);
		}
	}

	public static void Log(string message, UnityEngine.Object obj = null)
	{
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log(message, obj);
		}
	}

	public static void LogWarning(string message, UnityEngine.Object obj = null)
	{
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogWarning(message, obj);
		}
	}

	public static void LogError(string message, UnityEngine.Object obj = null)
	{
		UnityEngine.Debug.LogError(message, obj);
	}

	public static void LogException(Exception e)
	{
		UnityEngine.Debug.LogError(e.Message);
	}	

	public static bool isDebugBuild
	{
		get {
			return UnityEngine.Debug.isDebugBuild;
		}

		private set
		{
		}
	}

	public static void Break()
	{
		UnityEngine.Debug.Break();
	}

}
