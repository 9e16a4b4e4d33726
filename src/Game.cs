/// <summary>
/// The match the menus chose: length and the two teams, by Team.Id.
/// </summary>
public static class Game
{
	public static int bestOf = 3;
	public static int idPlayerTeam = 18;
	public static int idCpuTeam = 8;

	public static Team getPlayerTeam()
	{
		return Team.loadTeam( idPlayerTeam );
	}

	public static Team getCpuTeam()
	{
		return Team.loadTeam( idCpuTeam );
	}

	public static string getDifficulty()
	{
		if( Config.difficulty == 0 ){
			return "Easy";
		}else if( Config.difficulty == 1 ){
			return "Normal";
		}
		return "Hard";
	}
}
