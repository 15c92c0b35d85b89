// Placeholder until the lobby scene lands.
static class LobbyScene
{
	public static void Build(string[] args) { }
}
