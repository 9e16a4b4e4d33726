/*
 * Builds the loading screen once from two menu items: a full-screen black-tinted image and a
 * "Loading..." label. The label is sized to the LabelMessage style and centred on the screen.
 */
using UnityEngine;

/// <summary>
/// The loading screen: a dark screen with "Loading..." in its middle.
/// </summary>
public class LoadingMenu : Menu
{
	public LoadingMenu( int aId, string aName, Texture2D aBackground ) : base( aId, aName, aBackground )
	{
		ItemMenu bg = new ItemMenu( ItemMenu.TypeComponent.cp_image_color, string.Empty );
		bg.configureGUI( new Rect( 0, 0, Screen.width, Screen.height ), (Texture2D)Resources.Load( "GUI/game/Menu/bg_black" ), Color.black );
		AddItem( bg );

		string text = "Loading...";
		Vector2 size = MenuUtils.calculateFont( text, "LabelMessage" );
		ItemMenu label = new ItemMenu( ItemMenu.TypeComponent.cp_label, string.Empty );
		// The label is centred from its measured size; for example, a 200×40 label on an 800×480
		// screen sits at (300, 220).
		label.configureGUI( new Rect( ( Screen.width - size.x ) * 0.5f, ( Screen.height - size.y ) * 0.5f, size.x, size.y ), text, MenuUtils.getSkin().GetStyle( "LabelMessage" ) );
		AddItem( label );
	}
}
