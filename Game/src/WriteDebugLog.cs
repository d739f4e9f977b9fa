using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Debug lines, logged and appended to DebugLog.txt under Global.persistendatapath.
/// </summary>
public class WriteDebugLog
{
	public static void Log(string text)
	{
		Debug.Log(text);
		Directory.CreateDirectory(Global.persistendatapath);
		File.AppendAllText(Path.Combine(Global.persistendatapath, "DebugLog.txt"), DateTime.Now + " " + text + "\n");
	}

	public static void debuglog(string text)
	{
		Log(text);
	}
}
