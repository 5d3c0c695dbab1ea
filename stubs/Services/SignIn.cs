// Stand-in for the game-services sign-in (PlayGameServices, GPGManager): authenticate signs the
// local player in at once and raises the success event.
using System;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	// Raised by the real service only: here the sign-in never fails and nobody signs out.
#pragma warning disable 0067
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
#pragma warning restore 0067

	internal static void RaiseSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
		{
			authenticationSucceededEvent(playerId);
		}
	}
}

public static class PlayGameServices
{
	const string LocalPlayerId = "local-player";

	static bool signedIn;

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void authenticate()
	{
		signedIn = true;
		Console.WriteLine("Signed in: " + LocalPlayerId);
		GPGManager.RaiseSucceeded(LocalPlayerId);
	}
}
