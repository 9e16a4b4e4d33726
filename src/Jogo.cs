using System.Xml;
using UnityEngine;

/// <summary>
/// A cup's games: the schedule in scheduled.bin and the games the CPU plays between two other teams.
/// </summary>
public class Jogo
{
	/// <summary>The cup's folder; scheduled.bin is written in it.</summary>
	public string CaminhoMarcaJogo {get;set;}

	/// <summary>
	/// Appends a jAgendado record (id, idTimeA, idTimeB, fase) to scheduled.bin.
	/// </summary>
	public void GravarAgenda ( int _idTimeA, int _idTimeB, int _fase )
	{
		string _caminho = CaminhoMarcaJogo + "scheduled.bin";
		int _id = FuncoesXml.RetornarMaiorId( _caminho, "jAgendado" );

		XML file = new XML( _caminho );
		file.LoadDecrypt();

		XmlNode _node = file.CreateElement( "jAgendado" );
		_node.AppendChild( file.createElements( "id", _id ) );
		_node.AppendChild( file.createElements( "idTimeA", _idTimeA ) );
		_node.AppendChild( file.createElements( "idTimeB", _idTimeB ) );
		_node.AppendChild( file.createElements( "fase", _fase ) );

		file.FirstChild.AppendChild( _node );
		file.SaveEncrypt();
	}

	/// <summary>
	/// Plays _timeA against _timeB set by set (sets to 11, two clear) until one has won the
	/// majority of _qtdSet. Each rally goes to A with the odds of A's Ataque + Defesa + Forca
	/// against B's. Every set is saved through Set.SalvaSet under _caminho, with the id of the
	/// game's first set as the game's id. Returns [winner 0 = A, 1 = B, sets of A, points of A,
	/// sets of B, points of B].
	/// </summary>
	public static int[] ResolveJogo ( Team _timeA, Team _timeB, int _qtdSet, string _caminho )
	{
		int[] _result = new int[5];
		float _forcaA = _timeA.Ataque + _timeA.Defesa + _timeA.Forca;
		float _chanceA = _forcaA / ( _forcaA + _timeB.Ataque + _timeB.Defesa + _timeB.Forca );

		Set _set = new Set();
		_set.Caminho = _caminho;
		int _idJogo = FuncoesXml.RetornarMaiorId( _set.Caminho, "set" );

		while( _result[1] <= _qtdSet / 2 && _result[3] <= _qtdSet / 2 )
		{
			int _pontosA = 0, _pontosB = 0;
			while( ( _pontosA < 11 && _pontosB < 11 ) || Mathf.Abs( _pontosA - _pontosB ) < 2 )
			{
				if( Random.value < _chanceA ) _pontosA++;
				else _pontosB++;
			}

			if( _pontosA > _pontosB )
			{
				_result[1]++;
				_set.SalvaSet( _idJogo, _timeA.Id, _pontosA, _pontosB );
			}
			else
			{
				_result[3]++;
				_set.SalvaSet( _idJogo, _timeB.Id, _pontosB, _pontosA );
			}
			_result[2] += _pontosA;
			_result[4] += _pontosB;
		}

		_result[0] = _result[1] > _result[3] ? 0 : 1;
		return _result;
	}
}
