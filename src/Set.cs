using System;
using System.Xml;

/// <summary>
/// One set of a game, stored as a "set" element in the file named by Caminho.
/// </summary>
public class Set
{
	public Set ()
	{

	}
	public int Id{get; set;}
	public int IdJogo{get;set;}
	public int IdVencedor{get;set;}
	public int PontuacaoVencedor{get;set;}
	public int PontuacaoPerdedor{get;set;}
	string _caminho;
	/// <summary>
	/// The setter appends "set.bin", so assign only the folder. Assigning a full path would double
	/// the file name.
	/// </summary>
	public string Caminho
	{
		get {return _caminho;}
		set{ _caminho = value + "set.bin";}
	}
	/// <summary>
	/// Grava os dados Ganhador e Perdedor num set de um determinado jogo.
	/// </summary>
	/// <param name="_idJogo">_id jogo.</param>
	/// <param name="_idVencedor">_id vencedor.</param>
	/// <param name="_pontosVencedor">_pontos vencedor.</param>
	/// <param name="_pontosPerdedor">_pontos perdedor.</param>
	public void SalvaSet (int _idJogo, int _idVencedor, int _pontosVencedor, int _pontosPerdedor)
	{
		int _id;
		_id = FuncoesXml.RetornarMaiorId (Caminho, "set");

		XML file;
		file = new XML (Caminho);
		file.LoadDecrypt ();

		XmlNode _node = file.CreateElement("set");
		_node.AppendChild(file.createElements ("id", _id));
		_node.AppendChild(file.createElements ("idJogo", _idJogo));
		_node.AppendChild(file.createElements ("idVencedor", _idVencedor));
		_node.AppendChild(file.createElements ("pontuacaoVencedor", _pontosVencedor));
		_node.AppendChild(file.createElements ("pontuacaoPerdedor", _pontosPerdedor));

		file.FirstChild.AppendChild (_node);
		file.SaveEncrypt ();
	}
	/// <summary>
	/// Grava os dados set com um id genérico.
	/// </summary>
	public void SalvaSet ()
	{
		int _id;
		_id = FuncoesXml.RetornarMaiorId (Caminho, "set");
		
		XML file;
		file = new XML (Caminho);
		file.LoadDecrypt ();
		
		XmlNode _node = file.CreateElement("set");
		_node.AppendChild(file.createElements ("id", _id));
		_node.AppendChild(file.createElements ("idJogo", IdJogo));
		_node.AppendChild(file.createElements ("idVencedor", IdVencedor));
		_node.AppendChild(file.createElements ("pontuacaoVencedor", PontuacaoVencedor));
		_node.AppendChild(file.createElements ("pontuacaoPerdedor", PontuacaoPerdedor));
		
		file.FirstChild.AppendChild (_node);
		file.SaveEncrypt ();
	}
	/// <summary>
	/// Carrega os dados da classe com base no id recebido.
	/// </summary>
	/// <param name="_id">_id.</param>
	public void Carrega (int _id)
	{
		// Read through XML, as SalvaSet writes it: under persistentDataPath and encrypted.
		XML _xd = new XML (Caminho);
		_xd.LoadDecrypt ();
		// Looks the set up by its id child element. If no set matches, _node is null and the reads
		// below throw.
		XmlNode _node = _xd.SelectSingleNode(string.Format("/setPai/set[id={0}]", _id));

		Id = _id;
		IdJogo = Convert.ToInt16(_node.SelectSingleNode("./idJogo").InnerText);
		IdVencedor = Convert.ToInt16(_node.SelectSingleNode("./idVencedor").InnerText);
		PontuacaoVencedor = Convert.ToInt16(_node.SelectSingleNode("./pontuacaoVencedor").InnerText);
		PontuacaoPerdedor = Convert.ToInt16(_node.SelectSingleNode("./pontuacaoPerdedor").InnerText);
	}
}
