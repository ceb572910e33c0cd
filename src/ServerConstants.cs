using System;
using UnityEngine;

/// <summary>
/// Where the game's web server is and the codes its answers carry.
/// </summary>
public static class ServerConstants
{
	public enum ResponceStatusCodes
	{
		Success,
		Failure,
		NetworkError
	}

	/// <summary>
	/// The GAME_SERVER setting names the server; without it, this machine.
	/// </summary>
	public static string SERVER_URL = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8642/";

	public static string IMEI_VALUE = SystemInfo.deviceUniqueIdentifier;
}
