using System;

public class ServerUrl
{
	// The player's id for payments: the local user id StartMenu.CheckUID keeps.
	public static string accountID
	{
		get { return GameManager.userIDLocal; }
	}

	// Unix time in seconds.
	public static int ConvertDateTimeInt(DateTime time)
	{
		return (int)new DateTimeOffset(time).ToUnixTimeSeconds();
	}
}
