/*
 * Stores per-team trophy counts in an encrypted XML file, with one element per team holding gold,
 * silver and bronze children. addTrophy reloads the file into the teams, bumps one count and then
 * rewrites the whole file from Global.teamsList.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public static class Galery 
{
	public struct Trophys { public int gold, silver, bronze; }
	
	public enum TypeTrophy { tt_bronze, tt_gold, tt_silver}
	

	/// <summary>
	/// Resetting does not zero any counts; it rewrites the file from whatever the current team
	/// objects hold.
	/// </summary>
	public static void reset(){
		save();
	}
	
	public static void addTrophy(string aName, TypeTrophy aMedal){
		load();
		
		Team team = Team.loadTeam(aName);
		
		if (aMedal == TypeTrophy.tt_gold){
			team.trophys.gold ++;
		}else if (aMedal == TypeTrophy.tt_silver){
			team.trophys.silver ++;
		}else if (aMedal == TypeTrophy.tt_bronze){
			team.trophys.bronze ++;
		}
		
		// Salva
		save();
	}
	
	public static void load(){
		// When there is no file yet, one is written from the current teams and nothing is read.
		if (!XML.fileExists("/galery.bin")){
			reset();
			return;
		}
		
		XML xml = new XML("/galery.bin");
		xml.LoadDecrypt();
		XmlNode galery = xml.SelectNodes("/galery")[0];
		
		foreach (XmlNode team in galery.ChildNodes){
			Team teamObject = Team.loadTeam(team.Name);
			
			XmlNodeList trophyList = team.ChildNodes;
			
			// Children are matched by name, so their order in the file is irrelevant. Unknown
			// names are skipped, and non-numeric text makes int.Parse throw.
			foreach (XmlNode trophy in trophyList){
				if (trophy.Name.Equals("gold")){ 
					teamObject.trophys.gold = int.Parse( trophy.InnerText );
				}else if (trophy.Name.Equals("silver")){
					teamObject.trophys.silver = int.Parse( trophy.InnerText );
				}else if (trophy.Name.Equals("bronze")){
					teamObject.trophys.bronze = int.Parse( trophy.InnerText );
				}
			}
		}
	}
	
	public static void save()
	{
		XML xml = new XML("/galery.bin");
		
		XmlNode galery = xml.CreateElement("galery");
		
		ArrayList teamsList = Global.teamsList;
		
		for (int i=0;i<teamsList.Count;i++)
		{
			
			Team team = (Team)teamsList[i];
			
			XmlNode node = xml.CreateElement(team.Nome);
			
			XmlNode gold = xml.CreateElement("gold");
			gold.InnerText = ""+team.trophys.gold;
			XmlNode silver = xml.CreateElement("silver");
			silver.InnerText = ""+team.trophys.silver;
			XmlNode bronze = xml.CreateElement("bronze");
			bronze.InnerText = ""+team.trophys.bronze;
			
			node.AppendChild(silver);
			node.AppendChild(bronze);
			node.AppendChild(gold);
			
			galery.AppendChild(node);
		}
		
		xml.AppendChild(galery);
		
		xml.SaveEncrypt();
	}
}
