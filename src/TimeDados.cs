/*
 * Holds one team's standings in a championship (wins, losses, sets and points for and against) and
 * stores them as listaTimes records in an encrypted XML file, through the project's XML class.
 * Gravar appends a new record to the file it is given, and Carregar reloads a record by its id
 * from the Caminho file. RetornaTimeDados builds a fresh object from teamsList.bin by team id.
 * Maior compares two teams by their balances, and RunPoint4.ListaClassificacao uses it to sort the
 * four-team table.
 */
using System;
using System.Xml;

public class TimeDados
{
	/// <summary>
	/// Writing this public field directly skips the dataTeam.bin suffix that the Caminho setter
	/// adds.
	/// </summary>
	public string _caminho;

	public TimeDados ()
	{
		
	}
	public int Id {get;set;}
	public int IdCampeonato {get;set;}
	public int IdTime {get;set;}
	public string Nome {get;set;}
	public int Pontuacao {get;set;}
	public int JogoVencido {get;set;}
	public int JogoPerdido {get;set;}
	public int SetVencido {get;set;}
	public int SetPerdido {get;set;}
	public int PontoFeito {get;set;}
	public int PontoPerdido {get;set;}

	public string Caminho
	{
		get {return _caminho;}
		// The setter appends the file name, so assigning the folder saves/ yields
		// saves/dataTeam.bin; assign only the folder.
		set{ _caminho = value + "dataTeam.bin";}
	}
	/// <summary>
	/// Grava no arquivo ListaTimes os dados da Classe.
	/// </summary>
	/// <param name="_caminhoParametro">_caminho parametro.</param>
	public void Gravar (string _caminhoParametro)
	{
		int _id;
		// The record id comes from FuncoesXml.RetornarMaiorId over the existing listaTimes entries
		// and is also written back to Id.
		_id = FuncoesXml.RetornarMaiorId (_caminhoParametro, "listaTimes");
		
		XML file;
		file = new XML (_caminhoParametro);
		file.LoadDecrypt ();
		
		// Each call appends a new record and never replaces an old one. RunPoint4.ExecutaFase
		// deletes teamsList.bin before SaveListTime writes the four teams again.
		XmlNode _node = file.CreateElement("listaTimes");
		Id = _id;
		_node.AppendChild(file.createElements ("id", _id));
		_node.AppendChild(file.createElements ("idCampeonato", IdCampeonato));
		_node.AppendChild(file.createElements ("idTime", IdTime));
		_node.AppendChild(file.createElements ("nome", Nome));
		_node.AppendChild(file.createElements ("ponto", Pontuacao));
		_node.AppendChild(file.createElements ("jogoVencido", JogoVencido));
		_node.AppendChild(file.createElements ("jogoPerdido", JogoPerdido));
		_node.AppendChild(file.createElements ("setVencido", SetVencido));
		_node.AppendChild(file.createElements ("setPerdido", SetPerdido));
		_node.AppendChild(file.createElements ("pontoFeito", PontoFeito));
		_node.AppendChild(file.createElements ("pontoPerdido", PontoPerdido));
		
		// The record goes under the document's first child, which the readers' XPath expects to be
		// listaTimesPai.
		file.FirstChild.AppendChild (_node);
		file.SaveEncrypt ();
	}
	/// <summary>
	/// Carrega os Dados da Classe com dados do ListaTimes.
	/// </summary>
	/// <param name="_id">_id.</param>
	public void Carregar (int _id)
	{
		XML file;
		file = new XML (Caminho);
		file.LoadDecrypt ();
		// If no record has this id, SelectSingleNode returns null and the first field read throws.
		// Convert.ToInt16 also throws on values above 32767.
		XmlNode node = file.SelectSingleNode(string.Format("/listaTimesPai/listaTimes[id={0}]", _id));

		Id = _id;
		IdCampeonato = Convert.ToInt16(node.SelectSingleNode("./idCampeonato").InnerText);
		IdTime = Convert.ToInt16(node.SelectSingleNode("./idTime").InnerText);
		Nome = node.SelectSingleNode("./nome").InnerText; 
		Pontuacao = Convert.ToInt16(node.SelectSingleNode("./ponto").InnerText);
		JogoVencido = Convert.ToInt16(node.SelectSingleNode("./jogoVencido").InnerText);
		JogoPerdido = Convert.ToInt16(node.SelectSingleNode("./jogoPerdido").InnerText);
		SetVencido = Convert.ToInt16(node.SelectSingleNode("./setVencido").InnerText);
		SetPerdido = Convert.ToInt16(node.SelectSingleNode("./setPerdido").InnerText);
		PontoFeito = Convert.ToInt16(node.SelectSingleNode("./pontoFeito").InnerText);
		PontoPerdido = Convert.ToInt16(node.SelectSingleNode("./pontoPerdido").InnerText);
	}
	/// <summary>
	/// Retorna os dados do ListaTimes para desta Classe.
	/// </summary>
	/// <returns>The time dados.</returns>
	/// <param name="_idParametro">_id parametro.</param>
	/// <param name="_caminhoParametro">_caminho parametro.</param>
	public static TimeDados RetornaTimeDados (int _idParametro, string _caminhoParametro)
	{
		TimeDados _tD = new TimeDados ();
		
		XML file;
		file = new XML (_caminhoParametro + "teamsList.bin");
		file.LoadDecrypt ();
		// This selects by idTime, not by record id. The result's Id is set to that team id rather
		// than to the stored record id.
		XmlNode _node = file.SelectSingleNode(string.Format("/listaTimesPai/listaTimes[idTime={0}]", _idParametro));

		_tD.Id = _idParametro;
		_tD.IdCampeonato = Convert.ToInt16(_node.SelectSingleNode("./idCampeonato").InnerText);
		_tD.IdTime = Convert.ToInt16(_node.SelectSingleNode("./idTime").InnerText);
		_tD.Nome = _node.SelectSingleNode("./nome").InnerText; 
		_tD.Pontuacao = Convert.ToInt16(_node.SelectSingleNode("./ponto").InnerText);
		_tD.JogoVencido = Convert.ToInt16(_node.SelectSingleNode("./jogoVencido").InnerText);
		_tD.JogoPerdido = Convert.ToInt16(_node.SelectSingleNode("./jogoPerdido").InnerText);
		_tD.SetVencido = Convert.ToInt16(_node.SelectSingleNode("./setVencido").InnerText);
		_tD.SetPerdido = Convert.ToInt16(_node.SelectSingleNode("./setPerdido").InnerText);
		_tD.PontoFeito = Convert.ToInt16(_node.SelectSingleNode("./pontoFeito").InnerText);
		_tD.PontoPerdido = Convert.ToInt16(_node.SelectSingleNode("./pontoPerdido").InnerText);
		return _tD;
	}
	//Funções para auxiliar na padronizção dos times que se classificaram.
	public bool Maior (TimeDados _outroTime)
	{
		//Pontua saldo de Jogo.
		if(SaldoJogo () > _outroTime.SaldoJogo())
		{
			// Example: A with 2 wins and 1 loss against B with 1 win and 2 losses gives balances 1
			// and -1, so A ranks higher without looking at sets. Pontuacao itself is never
			// compared.
			return true;
		}
		else
			if(SaldoJogo () < _outroTime.SaldoJogo())
		{
			return false;
		}
		else
			//Pontua saldo de Set
			if(SaldoSet () > _outroTime.SaldoSet())
		{
			// Sets decide only when game balances are equal. For example, both teams at a game
			// balance of 1, with sets 5-3 against 4-3, give set balances 2 and 1, so the result is
			// true.
			return true;
		}
		else
			if(SaldoSet () < _outroTime.SaldoSet())
		{
			return false;
		}
		else
			//Pontua saldo de Pontos
			if(SaldoPontos () > _outroTime.SaldoPontos())
		{
			return true;
		}
		else
			if(SaldoPontos () < _outroTime.SaldoPontos())
		{
			return false;
		}
		// Reached only when all three balances tie. ListaClassificacao swaps when the later entry
		// is Maior, so returning true here makes it swap tied neighbours as well.
		return true;
	}

	public int SaldoJogo ()
	{
		return JogoVencido - JogoPerdido;
	}
	public int SaldoSet ()
	{
		return SetVencido - SetPerdido;
	}
	public int SaldoPontos ()
	{
		return PontoFeito - PontoPerdido;
	}
}
