/*
 * Holds the fixed roster of national teams, with their ratings and colours, and looks teams up by
 * id or by name. loadTeams builds a list of sixteen teams with ids 8 to 23. loadTeam and
 * RetornaTime only scan Global.teamsList, so that list must already hold Team objects before any
 * lookup. getFlag finds a team by name and caches its flag texture on that Team object, so later
 * calls for the same team skip the resource load.
 */
using System;
using System.Collections;
using UnityEngine;

public class Team
{
	public Galery.Trophys trophys;
	
	public Team ()
	{
	
	}
	public int Id {get; set;}
	public string Nome {get; set;}
	public int Defesa {get; set;}
	public int Ataque {get; set;}
	public int Forca {get; set;}
	public bool isCountry {get; set;}
	public Color color {get; set;}
	public Texture2D texture {get; set;}
	/// <summary>
	/// OBSOLETO.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="_id">_id.</param>
	/// <param name="_caminhoParametro">_caminho parametro.</param>
	public static Team RetornaTime (int _id, string _caminhoParametro)
	{
		// The path argument is not used. The id is resolved against the in-memory
		// Global.teamsList, as when RunPoint4.ExecutaFase passes Global.rootTournaments here.
		return loadTeam(_id);
	}

	public static Team loadTeam(string aName)
	{
		Team team = null;
		// Linear scan that stops at the first exact, case-sensitive name match. If nothing
		// matches, team still holds the last entry visited, so null comes back only when the list
		// is empty.
		for (int i = 0; i < Global.teamsList.Count; i++) 
		{
			team = (Team)Global.teamsList[i];
			if(team.Nome.Equals(aName))
			{
				break;
			}
		}
		return team;
	}

	public static Team loadTeam(int aId)
	{
		Team team = null;
		// Same scan as the name overload, but matching Id. The first team with that id wins, and
		// no match leaves the last list entry in team.
		for (int i = 0; i < Global.teamsList.Count; i++) 
		{
			team = (Team)Global.teamsList[i];
			if(team.Id == aId)
			{
				break;
			}
		}
		return team;
	}

	public static ArrayList loadTeams()
	{		
		ArrayList teams = new ArrayList();
		Team team = new Team();
		
		team = new Team();
		// Ids run from 8 here to 23 in the last entry, sixteen teams in all, and loadTeam(int)
		// finds a team by them, so each must stay unique.
		team.Id = 8;
		// Nome doubles as the flag file name in getFlag, so it must match the asset under
		// Country_Flags exactly, including underscores and spelling.
		team.Nome = "China";
		// Colour components are in the 0 to 1 range with full alpha; this one is a dark red.
		team.color = new Color(0.3f,0.0f,0.0f,1.0f);
		team.Defesa = 10;
		team.Ataque = 10;
		team.Forca = 10;
		// isCountry makes getFlag load from Country_Flags instead of Color_Flags.
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 9;
		team.Nome = "South_Korea";
		team.color = new Color(0.0f,0.0f,0.2f,1.0f);
		team.Defesa = 9;
		team.Ataque = 9;
		team.Forca = 10;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 10;
		team.Nome = "Sweden";
		team.color = new Color(0.0f,0.0f,0.2f,1.0f);
		team.Defesa = 8;
		team.Ataque = 9;
		team.Forca = 10;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 11;
		team.Nome = "Japan";
		team.color = new Color(0.2f,0.0f,0.0f,1.0f);
		team.Defesa = 8;
		team.Ataque = 9;
		team.Forca = 10;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 12;
		team.Nome = "Germany";
		team.color = new Color(0.0f,0.0f,0.0f,1.0f);
		team.Defesa = 8;
		team.Ataque = 8;
		team.Forca = 9;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 13;
		team.Nome = "Austria";
		team.color = new Color(0.0f,0.0f,0.3f,1.0f);
		team.Defesa = 6;
		team.Ataque = 6;
		team.Forca = 9;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 14;
		team.Nome = "England";
		team.color = new Color(0.2f,0.0f,0.0f,1.0f);
		team.Defesa = 7;
		team.Ataque = 8;
		team.Forca = 9;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 15;
		team.Nome = "Hong_Kong";
		team.color = new Color(0.5f,0.0f,0.0f,1.0f);
		team.Defesa = 7;
		team.Ataque = 8;
		team.Forca = 8;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 16;
		team.Nome = "Canada";
		team.color = new Color(0.3f,0.0f,0.0f,1.0f);
		team.Defesa = 6;
		team.Ataque = 6;
		team.Forca = 9;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 17;
		team.Nome = "Australia";
		team.color = new Color(0.0f,0.0f,0.2f,1.0f);
		team.Defesa = 6;
		team.Ataque = 6;
		team.Forca = 9;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 18;
		team.Nome = "Brazil";
		team.color = new Color(0.0f,0.2f,0.0f,1.0f);
		team.Defesa = 7;
		team.Ataque = 6;
		team.Forca = 8;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 19;
		team.Nome = "Portugal";
		team.color = new Color(0.0f,0.2f,0.0f,1.0f);
		team.Defesa = 5;
		team.Ataque = 5;
		team.Forca = 7;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 20;
		team.Nome = "Russia";
		team.color = new Color(0.0f,0.0f,0.2f,1.0f);
		team.Defesa = 6;
		team.Ataque = 6;
		team.Forca = 7;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 21;
		team.Nome = "North_Korea";
		team.color = new Color(0.2f,0.0f,0.0f,1.0f);
		team.Defesa = 6;
		team.Ataque = 5;
		team.Forca = 8;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 22;
		team.Nome = "Egipyt";
		team.color = new Color(0.0f,0.0f,0.0f,1.0f);
		team.Defesa = 5;
		team.Ataque = 5;
		team.Forca = 8;
		team.isCountry = true;
		teams.Add(team);
		
		team = new Team();
		team.Id = 23;
		team.Nome = "Singapura";
		team.color = new Color(0.3f,0.0f,0.0f,1.0f);
		team.Defesa = 7;
		team.Ataque = 7;
		team.Forca = 8;
		team.isCountry = true;
		teams.Add(team);
		
		return teams;
	}

	public static Texture2D getFlag(string aName) 
	{
		Texture2D flag = null;
		
		Team team = Team.loadTeam(aName);
		
		// Resources.Load returns null for a missing asset, which leaves texture null, so the load
		// is tried again on the next call.
		if(team.texture == null) 
		{
			if(team.isCountry) 
			{
				flag = (Texture2D)Resources.Load("Country_Flags/" + aName);
			}
			else 
			{
				flag = (Texture2D)Resources.Load("Color_Flags/" + aName);
			}
			team.texture = flag;
		} 
		else 
		{
			flag = team.texture;
		}
		return flag;
	}
}
