using UnityEngine;

/// <summary>
/// Score of a match: points of the current game and games ("sets") of each side, and who serves.
/// A game goes to 11 with two clear; the match to the side that wins the majority of bestOf.
/// The serve changes every two points, and every point from 10-10; the first server of each game
/// alternates.
/// </summary>
public class Scoring
{
	private int bestOf;
	private int pointsR, pointsL;
	private int setsR, setsL;
	private int firstServer = Global.side_right;
	private bool isGameEnd = false;
	private bool isMatchEnd = false;

	public Scoring( int aBestOf )
	{
		bestOf = aBestOf;
	}

	/// <summary>A point for aSide; ends the game and the match when they are won.</summary>
	public void addPoint( int aSide )
	{
		if( aSide == Global.side_right ){
			pointsR++;
		}else{
			pointsL++;
		}

		isGameEnd = Mathf.Max( pointsR, pointsL ) >= 11 && Mathf.Abs( pointsR - pointsL ) >= 2;
		if( isGameEnd ){
			if( pointsR > pointsL ){
				setsR++;
			}else{
				setsL++;
			}
			pointsR = 0;
			pointsL = 0;
			firstServer = -firstServer;
			isMatchEnd = Mathf.Max( setsR, setsL ) > bestOf / 2;
		}
	}

	public int getServer()
	{
		int total = pointsR + pointsL;
		int changes = total < 20 ? total / 2 : 10 + ( total - 20 );
		return changes % 2 == 0 ? firstServer : -firstServer;
	}

	/// <summary>The next point can end the game.</summary>
	public bool getIsGamePoint()
	{
		return Mathf.Max( pointsR, pointsL ) >= 10 && pointsR != pointsL;
	}

	public bool getIsGameEnd()
	{
		return isGameEnd;
	}

	public bool getIsMatchEnd()
	{
		return isMatchEnd;
	}

	public int getWinner()
	{
		return setsR > setsL ? Global.side_right : Global.side_left;
	}

	public int getPointsPlayerR()
	{
		return pointsR;
	}

	public int getPointsPlayerL()
	{
		return pointsL;
	}

	public int getSetsPlayerR()
	{
		return setsR;
	}

	public int getSetsPlayerL()
	{
		return setsL;
	}
}
