/// <summary>
/// Settings of a cup: games a match is played over (best of QtdSet) and the level.
/// </summary>
public class GameConfig
{
	public int QtdSet {get;set;}
	public int Nivel {get;set;}

	public GameConfig ( int _qtdSet, int _nivel )
	{
		QtdSet = _qtdSet;
		Nivel = _nivel;
	}
}
