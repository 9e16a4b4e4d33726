/*
 * Checks that trophies, cups, sets and CPU games survive being saved to files under
 * Application.persistentDataPath and read back. The constructor points that path at a new
 * temporary folder, and xUnit builds a new instance for each test, so each test starts with no
 * files from the others. Most tests write through one object and read through a fresh one, so that
 * the result can only have come from disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

public class SaveTests
{
	public SaveTests()
	{
		Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
	}

	[Fact]
	public void Gallery_counts_trophies_across_a_save_and_a_load_in_a_file_without_plain_xml()
	{
		// Every team's trophies are reset before the adds, and again before load, so the counts
		// checked can only come from the file.
		foreach (Team team in Global.teamsList) team.trophys = new Galery.Trophys();
		Galery.addTrophy("China", Galery.TypeTrophy.tt_gold);
		Galery.addTrophy("China", Galery.TypeTrophy.tt_gold);
		Galery.addTrophy("Japan", Galery.TypeTrophy.tt_silver);
		foreach (Team team in Global.teamsList) team.trophys = new Galery.Trophys();
		Galery.load();
		Assert.Equal(2, Team.loadTeam("China").trophys.gold);
		Assert.Equal(1, Team.loadTeam("Japan").trophys.silver);
		Assert.Equal(0, Team.loadTeam("Japan").trophys.gold);
		string file = Encoding.UTF8.GetString(File.ReadAllBytes(Application.persistentDataPath + "/galery.bin"));
		// The file, read as UTF-8, must not contain its own name or a team name in plain text.
		Assert.DoesNotContain("galery", file);
		Assert.DoesNotContain("China", file);
	}

	[Fact]
	public void A_cup_of_four_plays_three_phases_and_ranks_by_the_standings()
	{
		int[] ids = { 18, 8, 12, 19 };
		TimeDados[] teams = ids.Select(id => new TimeDados { IdTime = id, Nome = Team.loadTeam(id).Nome }).ToArray();
		// Creates a cup of four teams with team 18 as the player's team and saves it under
		// Global.rootTournaments.
		new RunPoint4().Create(true, 18, new GameConfig(3, 1), teams, Global.rootTournaments);
		for (int phase = 0; phase < 3; phase++)
		{
			// Each phase is played on a cup reloaded from disk, so the saved phase number must
			// climb 0, 1, 2.
			RunPoint4 reloaded = new RunPoint4 { Caminho = Global.rootTournaments };
			reloaded.Load();
			Assert.Equal(phase, reloaded.Fase);
			reloaded.ExecutaFase(new[] { 0, 2, 22, 0, 15 });
		}
		RunPoint4 cup = new RunPoint4 { Caminho = Global.rootTournaments };
		cup.Load();
		Assert.Equal(3, cup.Fase);
		// After three phases each of the four teams has played three games, and the 6 wins make
		// one per game between each pair.
		Assert.All(cup.ListaTime, t => Assert.Equal(3, t.JogoVencido + t.JogoPerdido));
		Assert.Equal(6, cup.ListaTime.Sum(t => t.JogoVencido));
		// The same array is passed to every phase; the test expects team 18 to win all three of
		// its games.
		Assert.Equal(3, cup.ListaTime.Single(t => t.IdTime == 18).JogoVencido);
		// The saved list must be in ranking order, each team Maior than the next.
		for (int i = 0; i < 3; i++) Assert.True(cup.ListaTime[i].Maior(cup.ListaTime[i + 1]));
	}

	[Fact]
	public void A_set_saved_twice_reads_back_by_id()
	{
		Set first = new Set { Caminho = "/sets/" };
		first.SalvaSet(4, 8, 11, 5);
		first.SalvaSet(4, 9, 13, 11);
		Set read = new Set { Caminho = "/sets/" };
		// Ids follow the order of saving: the second SalvaSet is read back as id 2 and the first
		// as id 1.
		read.Carrega(2);
		Assert.Equal(9, read.IdVencedor);
		Assert.Equal(13, read.PontuacaoVencedor);
		Assert.Equal(11, read.PontuacaoPerdedor);
		read.Carrega(1);
		Assert.Equal(8, read.IdVencedor);
	}

	[Fact]
	public void A_cpu_game_saves_the_sets_its_result_counts()
	{
		Team a = Team.loadTeam("China"), b = Team.loadTeam("Portugal");
		int[] result = Jogo.ResolveJogo(a, b, 5, "/cup/");
		XmlNodeList sets = FuncoesXml.CarregaLista("/cup/set.bin", "set");
		Assert.Equal(result[1] + result[3], sets.Count);
		// Index 1 and 3 hold each side's sets: the set files must match their sum, and in best of
		// 5 the winner has 3.
		Assert.Equal(3, Math.Max(result[1], result[3]));
		// result[0] is 0 exactly when side a won more sets.
		Assert.Equal(result[0] == 0, result[1] > result[3]);
		int setsA = 0, pointsA = 0, pointsB = 0;
		for (int id = 1; id <= sets.Count; id++)
		{
			Set set = new Set { Caminho = "/cup/" };
			set.Carrega(id);
			bool wonByA = set.IdVencedor == a.Id;
			setsA += wonByA ? 1 : 0;
			pointsA += wonByA ? set.PontuacaoVencedor : set.PontuacaoPerdedor;
			pointsB += wonByA ? set.PontuacaoPerdedor : set.PontuacaoVencedor;
			// Every saved set must be won with at least 11 points and a lead of at least 2.
			Assert.True(set.PontuacaoVencedor >= 11 && set.PontuacaoVencedor - set.PontuacaoPerdedor >= 2);
		}
		// Summing the files must give a's sets and both sides' points as result[1], result[2] and
		// result[4] report them.
		Assert.Equal(new[] { result[1], result[2], result[4] }, new[] { setsA, pointsA, pointsB });
	}

	[Fact]
	public void A_flag_is_loaded_once_and_cached_on_its_team()
	{
		// Clearing the cached texture makes the next getFlag load it.
		Team.loadTeam("Sweden").texture = null;
		Texture2D flag = Team.getFlag("Sweden");
		Assert.Equal("Country_Flags/Sweden", flag.name);
		// A second call must return the same instance, taken from the team's cache.
		Assert.Same(flag, Team.getFlag("Sweden"));
		Assert.Same(flag, Team.loadTeam("Sweden").texture);
	}
}
