// Stands in for the network library's static client: no network, the calls only move its state.

public enum ClientState
{
	PeerCreated,
	JoinedLobby,
	Joined,
}

public static class PhotonNetwork
{
	public class ServerSettings
	{
		public string ServerAddress;
	}

	public static ServerSettings PhotonServerSettings = new ServerSettings();
	public static bool automaticallySyncScene;
	public static string playerName;
	public static ClientState connectionStateDetailed = ClientState.PeerCreated;

	public static void ConnectUsingSettings(string version)
	{
		connectionStateDetailed = ClientState.JoinedLobby;
	}

	public static void JoinRandomRoom()
	{
		if (connectionStateDetailed == ClientState.JoinedLobby)
			connectionStateDetailed = ClientState.Joined;
	}
}
