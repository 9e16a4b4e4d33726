/// <summary>
/// Player settings: sound and vibration (0 or 1), spin effects, and the difficulty (0 easy, 1
/// normal, 2 hard).
/// </summary>
public static class Config
{
	public static int sound = 1;
	public static int vibrate = 1;
	public static bool showEffectSpin = true;
	public static int difficulty = 1;

	/// <summary>With aValue true, switches the sound between 0 and 1.</summary>
	public static void TurnOffOnSound( bool aValue )
	{
		if( aValue ){
			sound = sound == 0 ? 1 : 0;
		}
	}
}
