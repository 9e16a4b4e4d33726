using System.Collections;
using UnityEngine;

/// <summary>
/// Shared state of the game: the team catalogue, the sides, the joystick the touch code fills and
/// the rackets read, and the ballistics the rackets aim with (from Physics.gravity, no drag).
/// </summary>
public static class Global
{
	public class Joystick
	{
		public bool isFire;
		public float direction;
		public float directionBuffer;
		public float spin;
		public float time;
	}

	public enum TypeCollision { tcTable_L, tcTable_R, tcRacket_R, tcRacket_L, tcNet, tcUnknow }

	public static ArrayList teamsList = Team.loadTeams();
	public const int side_right = 1;
	public const int side_left = -1;
	public static Joystick joystick = new Joystick();
	public static bool isVersionLite = false;
	/// <summary>Folder of the cup's files, under Application.persistentDataPath.</summary>
	public static string rootTournaments = "/tournaments/";

	/// <summary>Time to cover aDistance at aSpeed.</summary>
	public static float calculateForceTime_XZ( float aDistance, float aSpeed )
	{
		return Mathf.Abs( aDistance / aSpeed );
	}

	/// <summary>Vertical speed that rises aHeight in aTime under gravity.</summary>
	public static float calculateForce_Y( float aHeight, float aTime )
	{
		return ( aHeight - 0.5f * Physics.gravity.y * aTime * aTime ) / aTime;
	}

	public static float calculateForceFinalPosition_XZ( float aTime, float aSpeed )
	{
		return aSpeed * aTime;
	}

	public static float calculateFinalPosition_Y( float aTime, float aVerticalSpeed )
	{
		return aVerticalSpeed * aTime + 0.5f * Physics.gravity.y * aTime * aTime;
	}
}
