using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// One save file under Application.persistentDataPath, held as an XmlDocument. The file on disk is
/// encrypted (AES), so it holds no plain XML; folders are made when missing.
/// </summary>
public class XML : XmlDocument
{
	private string caminho;

	/// <summary>_caminho is relative to Application.persistentDataPath, e.g. "/galery.bin".</summary>
	public XML( string _caminho )
	{
		caminho = _caminho;
		XmlResolver = null;
	}

	private static string CaminhoCompleto( string _caminho )
	{
		return Application.persistentDataPath + _caminho;
	}

	private static Aes Cifra()
	{
		Aes _aes = Aes.Create();
		_aes.Key = SHA256.HashData( Encoding.UTF8.GetBytes( "XML.SaveEncrypt" ) );
		_aes.IV = new byte[16];
		return _aes;
	}

	public void LoadDecrypt()
	{
		using( Aes _aes = Cifra() )
		{
			LoadXml( Encoding.UTF8.GetString( _aes.DecryptCbc( File.ReadAllBytes( CaminhoCompleto( caminho ) ), _aes.IV ) ) );
		}
	}

	public void SaveEncrypt()
	{
		string _arquivo = CaminhoCompleto( caminho );
		Directory.CreateDirectory( Path.GetDirectoryName( _arquivo ) );
		using( Aes _aes = Cifra() )
		{
			File.WriteAllBytes( _arquivo, _aes.EncryptCbc( Encoding.UTF8.GetBytes( OuterXml ), _aes.IV ) );
		}
	}

	public static bool fileExists( string _caminho )
	{
		return File.Exists( CaminhoCompleto( _caminho ) );
	}

	public static void fileDelete( string _caminho )
	{
		File.Delete( CaminhoCompleto( _caminho ) );
	}

	/// <summary>An element named _nome holding _valor as text.</summary>
	public XmlNode createElements( string _nome, object _valor )
	{
		XmlNode _node = CreateElement( _nome );
		_node.InnerText = Convert.ToString( _valor );
		return _node;
	}
}
