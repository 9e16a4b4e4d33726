using System.Collections;
using UnityEngine;

/// <summary>
/// A screen of ItemMenus drawn in the order they were added, over an optional full-screen background.
/// </summary>
public class Menu
{
	private Texture2D background;
	private ArrayList items = new ArrayList();

	/// <summary>aId and aName only label the menu for its caller; nothing reads them back.</summary>
	public Menu( int aId, string aName, Texture2D aBackground )
	{
		background = aBackground;
	}

	public void clearItems()
	{
		items.Clear();
	}

	public void AddItem( ItemMenu aItem )
	{
		items.Add( aItem );
	}

	/// <summary>Call from OnGUI.</summary>
	public void OnDrawItems()
	{
		if( background != null ){
			GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), background );
		}
		foreach( ItemMenu item in items.ToArray() ){
			item.OnDraw();
		}
	}
}
