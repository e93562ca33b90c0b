/// <summary>
/// The two sides of a match: the master client's (Server) and the other player's (Client).
/// </summary>
public enum SoccerCarTeam
{
	Server,
	Client
}
