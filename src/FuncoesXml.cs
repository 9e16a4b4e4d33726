using System;
using System.Xml;

/// <summary>
/// Record helpers for the save files: each file has a root "tagPai" holding records "tag" with an
/// "id" child.
/// </summary>
public static class FuncoesXml
{
	/// <summary>
	/// Next free id of the _tag records in _caminho; a missing file is created first with its root
	/// <_tag>Pai.
	/// </summary>
	public static int RetornarMaiorId( string _caminho, string _tag )
	{
		XML _file = new XML( _caminho );
		if( !XML.fileExists( _caminho ) )
		{
			_file.AppendChild( _file.CreateElement( _tag + "Pai" ) );
			_file.SaveEncrypt();
		}
		else
		{
			_file.LoadDecrypt();
		}

		int _maior = 0;
		foreach( XmlNode _node in _file.DocumentElement.ChildNodes )
		{
			if( _node.Name == _tag && _node["id"] != null )
			{
				_maior = Math.Max( _maior, Convert.ToInt32( _node["id"].InnerText ) );
			}
		}
		return _maior + 1;
	}

	/// <summary>The _tag records of _caminho, in file order.</summary>
	public static XmlNodeList CarregaLista( string _caminho, string _tag )
	{
		XML _file = new XML( _caminho );
		_file.LoadDecrypt();
		return _file.GetElementsByTagName( _tag );
	}
}
