using UnityEngine;
using System;
using System.Xml;

/// <summary>
/// Holds one four-team round-robin. The phase counter, the settings and the standings live in
/// memory and are written under Caminho to runPoint.bin and teamsList.bin.
/// </summary>
public class RunPoint4
{
	public byte Id_Player = 0;
	public TimeDados[] ListaTime = new TimeDados[4];
	public GameConfig ConfigCup = new GameConfig (0,0);

	public int Id {get;set;}
	public bool Player{get;set;}
	public byte Fase{get;set;}
	public string Caminho{get;set;}

	public RunPoint4 ()
	{

	}
	/// <summary>
	/// Caminho and ListaTime must be set before GerarJogos, because the schedule is written under
	/// Caminho using the four teams' IdTime values.
	/// </summary>
	public void Create (bool _player, byte _id_Player, GameConfig _configCup, TimeDados[] _listaTimes, string _caminho)
	{
		Player = _player;
		Id_Player = _id_Player;
		ListaTime = _listaTimes;
		Fase = 0;
		Caminho = _caminho;
		ConfigCup = _configCup;

		// The schedule is written once here. ExecutaFase later reads it back by phase number.
		GerarJogos ();
		ListaTime = _listaTimes;
		SaveListTime();
		Save ();
	}
	/// <summary>
	/// Appends a new "dados" record to whatever file is already there. Load reads only the first
	/// record, so callers that change state delete runPoint.bin first to keep a single record.
	/// </summary>
	public void Save ()
	{
		XML files;
		if(XML.fileExists(Caminho+"runPoint.bin"))
		{
			files = new XML(Caminho+"runPoint.bin");
			files.LoadDecrypt();
		}
		else
		{
			files = new XML(Caminho+"runPoint.bin");
			files.AppendChild(files.CreateElement("dadosPai"));
			files.SaveEncrypt ();
		}
		XmlNode _node = files.CreateElement("dados");
		// The id is always written as 1. Load copies it into Id.
		_node.AppendChild(files.createElements("id", 1));
		_node.AppendChild(files.createElements("qtdSet", ConfigCup.QtdSet));
		_node.AppendChild(files.createElements("nivel", ConfigCup.Nivel));
		_node.AppendChild(files.createElements("player", Player));
		_node.AppendChild(files.createElements("idPlayer", Id_Player));
		_node.AppendChild(files.createElements("fase", Fase));

		files.FirstChild.AppendChild(_node);

		files.SaveEncrypt();
	}
	public void Load ()
	{
		// Only the first "dados" record is read. If Save ran twice without a delete in between,
		// later records are ignored.
		XmlNodeList _node = FuncoesXml.CarregaLista(Caminho + "runPoint.bin", "dados");
		Id = Convert.ToByte(_node[0]["id"].InnerText);
		ConfigCup.QtdSet = Convert.ToByte(_node[0]["qtdSet"].InnerText);
		ConfigCup.Nivel = Convert.ToByte(_node[0]["nivel"].InnerText);
		Player = Convert.ToBoolean(_node[0]["player"].InnerText);
		Id_Player = Convert.ToByte(_node[0]["idPlayer"].InnerText);
		Fase = Convert.ToByte(_node[0]["fase"].InnerText);

		// Expects at least four "listaTimes" entries. Each one is reloaded by its idTime, so the
		// saved order becomes ListaTime's order.
		XmlNodeList _nodeList = FuncoesXml.CarregaLista(Caminho + "teamsList.bin", "listaTimes");
		for(int i = 0; i < 4;i++)
		{
			int _idTime = Convert.ToInt16(_nodeList[i]["idTime"].InnerText);
			ListaTime[i] = TimeDados.RetornaTimeDados (_idTime, Caminho);
		}
	}
	/// <summary>
	/// Six games over three phases: each team meets every other team once and plays exactly once
	/// per phase. For example, phase 1 is 0 v 1 and 2 v 3.
	/// </summary>
	public void GerarJogos ()
	{
		Jogo _jogo = new Jogo();
		_jogo.CaminhoMarcaJogo = Caminho;
		_jogo.GravarAgenda(ListaTime[0].IdTime, ListaTime[1].IdTime, 1);
		_jogo.GravarAgenda(ListaTime[2].IdTime, ListaTime[3].IdTime, 1);

		_jogo.GravarAgenda(ListaTime[0].IdTime, ListaTime[2].IdTime, 2);
		_jogo.GravarAgenda(ListaTime[1].IdTime, ListaTime[3].IdTime, 2);

		_jogo.GravarAgenda(ListaTime[0].IdTime, ListaTime[3].IdTime, 3);
		_jogo.GravarAgenda(ListaTime[1].IdTime, ListaTime[2].IdTime, 3);
	}
	/// <summary>
	///Executa todos jogos da fase atual, seta o resultado do jogo 
	///da Player e generaliza os resultados do respectivo jogo para o placar do campeonato.
	/// </summary>
	/// <param name="Result">Result.</param>
	public void ExecutaFase (int[] Result)
	{
		// Fase is incremented before the schedule is scanned, so the first call plays phase 1 and
		// the third call plays phase 3, the last scheduled one.
		Fase++;
		XmlNodeList _nodeFases = FuncoesXml.CarregaLista(Caminho + "scheduled.bin", "jAgendado");
		for (int i = 0; i < _nodeFases.Count; i++)
		{
			if(Convert.ToInt16(_nodeFases[i]["fase"].InnerText) == Fase)
			{
                Team _timeA;
                _timeA = Team.RetornaTime((Convert.ToInt16(_nodeFases[i]["idTimeA"].InnerText)), Global.rootTournaments);

                Team _timeB;
                _timeB = Team.RetornaTime((Convert.ToInt16(_nodeFases[i]["idTimeB"].InnerText)), Global.rootTournaments);

				//Joga os outros jogos, quando o time do Player não esta no jogo.
				if(_timeA.Id != Id_Player && _timeB.Id != Id_Player)
				{
                    int[] _result;

                    // Result layout, also used for the player's Result: [0] is 0 if A won and 1 if
                    // B won, [1] sets of A, [2] points of A, [3] sets of B, [4] points of B.
                    _result = Jogo.ResolveJogo(_timeA, _timeB, ConfigCup.QtdSet, Caminho);


					// Matches TimeDados.Id against Team.Id. RetornaTimeDados sets Id to the
					// idTime, so the loaded list can be matched this way.
					for(int j = 0; j < 4; j++)
					{
						if(ListaTime[j].Id == _timeA.Id)
						{
							if(_result[0] == 0)
							{
								// A win adds one ranking point. A loss adds none.
								ListaTime[j].JogoVencido += 1;
								ListaTime[j].Pontuacao += 1;
							}
							else
							{
								ListaTime[j].JogoPerdido += 1;
							}
							ListaTime[j].SetVencido += _result[1];
							ListaTime[j].PontoFeito += _result[2];
							ListaTime[j].SetPerdido += _result[3];
							ListaTime[j].PontoPerdido += _result[4];
						}
						else
							if(ListaTime[j].Id == _timeB.Id)
						{
							if(_result[0] == 1)
							{
								ListaTime[j].JogoVencido += 1;
								ListaTime[j].Pontuacao += 1;
							}
							else
							{
								ListaTime[j].JogoPerdido += 1;
							}
							// B takes the mirrored values: its own sets and points from [3] and
							// [4], and its losses from [1] and [2].
							ListaTime[j].SetVencido += _result[3];
							ListaTime[j].PontoFeito += _result[4];
							ListaTime[j].SetPerdido += _result[1];
							ListaTime[j].PontoPerdido += _result[2];
						}
					}

				//Jogo do Player
				}
				else
				{
					for(int j = 0; j < 4; j++)
					{
						//Se o idTime próprio esta igual ao time A (time do Player), seta dados para A, encontra o time B
						//	e seta os dados para o time B invertidos, visto que o B ganha dados do A.
						if(ListaTime[j].Id == _timeA.Id && _timeA.Id == Id_Player)
						{
							if(Result[0] == 0)
							{
								ListaTime[j].JogoVencido += 1;
								ListaTime[j].Pontuacao += 1;
							}
							else
							{
								ListaTime[j].JogoPerdido += 1;
							}
							ListaTime[j].SetVencido += Result[1];
							ListaTime[j].PontoFeito += Result[2];
							ListaTime[j].SetPerdido += Result[3];
							ListaTime[j].PontoPerdido += Result[4];

							//Procura outro idDoTime que o Time Player em pauta enfrentou.
							for(int k = 0; k < 4; k++)
							{
								if( ListaTime[k].Id == _timeB.Id)
								{
									if(Result[0] == 1)
									{
										ListaTime[k].JogoVencido ++;
										ListaTime[k].Pontuacao ++;
									}
									else
									{
										ListaTime[k].JogoPerdido ++;
									}
									ListaTime[k].SetVencido += Result[3];
									ListaTime[k].PontoFeito += Result[4];
									ListaTime[k].SetPerdido += Result[1];
									ListaTime[k].PontoPerdido += Result[2];
								}
							}

						}
						else
							//Se o idTime próprio esta igual ao time B (time do Player), seta dados para B, encontra o time A
							//	e seta os dados para o time A invertidos, visto que o A ganha dados do B.
							if(ListaTime[j].Id == _timeB.Id && _timeB.Id == Id_Player)
						{
							if(Result[0] == 1)
							{
								ListaTime[j].JogoVencido += 1;
								ListaTime[j].Pontuacao += 1;
							}
							else
							{
								ListaTime[j].JogoPerdido += 1;
							}
							ListaTime[j].SetVencido += Result[3];
							ListaTime[j].PontoFeito += Result[4];
							ListaTime[j].SetPerdido += Result[1];
							ListaTime[j].PontoPerdido += Result[2];

							//Procura outro idDoTime que o Time Player em pauta enfrentou.
							for(int k = 0; k < 4; k++)
							{
								if( ListaTime[k].Id == _timeA.Id)
								{
									if(Result[0] == 0)
									{
										ListaTime[k].JogoVencido ++;
										ListaTime[k].Pontuacao ++;
									}
									else
									{
										ListaTime[k].JogoPerdido ++;
									}
									ListaTime[k].SetVencido += Result[1];
									ListaTime[k].PontoFeito += Result[2];
									ListaTime[k].SetPerdido += Result[3];
									ListaTime[k].PontoPerdido += Result[4];
								}
							}
						}
					}
				}
			}
			// Re-sorts after every schedule entry, not only after a phase, so the rank order is
			// current once the loop ends.
			ListaClassificacao();
		}

		// Gravar appends to the file, so the old standings file is deleted first to avoid
		// duplicate entries. The same holds for runPoint.bin and Save.
		XML.fileDelete (Caminho+"teamsList.bin");
		SaveListTime();
		XML.fileDelete (Caminho+"runPoint.bin");
		Save();
	}
	/// <summary>
	///Grava os dados da ListaTime e salva na classe.
	/// </summary>
	public void SaveListTime ()
	{
		ListaTime[0].Gravar(Caminho + "teamsList.bin");
		ListaTime[1].Gravar(Caminho + "teamsList.bin");
		ListaTime[2].Gravar(Caminho + "teamsList.bin");
		ListaTime[3].Gravar(Caminho + "teamsList.bin");
	}
	//Verifica o time que deve permanecer em primeiro lugar a partir dos dados obtidos das partida efetuadas.
	public void ListaClassificacao ()
	{
		int _n = 4;
		TimeDados _tempTime = null;
		
		for (; _n > 1; _n --) 	// Há n - 1 passagens.
		{
			for (int _i = 0; _i < _n-1; _i ++)
			{
				if (ListaTime[_i + 1].Maior(ListaTime[_i]))
				{
					_tempTime = ListaTime[_i];
					ListaTime[_i] = ListaTime[_i + 1];
					ListaTime[_i + 1] = _tempTime;
				}
			}
		}
	}

}
