// Stand-in for the game-services plugin's GooglePlayConnection (Google Play Games connection):
// holds the local sign-in state that UM_GameServiceManager.Connect/Disconnect change.
// Reset with GameServicesHost.Reset().
public class GooglePlayConnection
{
	static UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;

	// True only while signed in; false while signing in or signed out.
	public static bool CheckState()
	{
		return state == UM_ConnectionState.CONNECTED;
	}

	internal static UM_ConnectionState State
	{
		get { return state; }
		set { state = value; }
	}

	internal static void Reset()
	{
		state = UM_ConnectionState.DISCONNECTED;
	}
}
