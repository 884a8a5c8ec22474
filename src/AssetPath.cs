using System;
using UnityEngine;

public static class AssetPath
{
	static string pstDataPath = string.Empty;
	static string streamingPath = string.Empty;

	static AssetPath(){

		// Backslashes become slashes so every built path uses '/'.
		streamingPath = Application.streamingAssetsPath.Replace('\\','/');
		pstDataPath = Application.persistentDataPath.Replace('\\','/');
	}


	/// <summary>
	/// Returns the GetLocalPath location as a file URL; this one is handed to WWW, the other to
	/// File.Exists.
	/// </summary>
	public static string GetLocalURL(string path) {
		return string.Format("file://{0}/{1}/{2}", pstDataPath, LuaConst.osDir, path);
	}

	public static string GetLocalPath(string path) {
		return string.Format("{0}/{1}/{2}",  pstDataPath, LuaConst.osDir, path);
	}

	public static string GetLocalDir() {
		return string.Format("{0}/{1}/",  pstDataPath, LuaConst.osDir);
	}
	public static string GetStreamingDir(string path) {
		return string.Format("{0}/{1}/{2}", streamingPath, LuaConst.osDir, path);
	}
}
