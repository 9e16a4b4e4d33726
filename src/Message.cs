/*
 * Builds a question box as a Menu: a 90%-opaque black full-screen image, the text centred across
 * the screen at 30% of its height, and one image button for each requested TypeButton. Show draws
 * nothing until ConfigureMessage has run and setShowing(true) is set, and calling ConfigureMessage
 * again replaces the whole menu. Each button's own click is passed on as the click event, carrying
 * that button's TypeButton.
 */
using UnityEngine;

/// <summary>
/// A question box with its buttons (Yes, No) over a dark screen. Show draws it while it is showing;
/// a click on a button raises click with that button.
/// </summary>
public class Message
{
	public enum TypeButton{ tb_Yes, tb_No }

	public delegate void ClickHandler( TypeButton aButton );
	public event ClickHandler click;

	private Menu menu;
	private bool showing = false;

	public void ConfigureMessage( string aText, TypeButton[] aButtons )
	{
		menu = new Menu( 0, "message", null );
		ItemMenu bg = new ItemMenu( ItemMenu.TypeComponent.cp_image_color, string.Empty );
		bg.configureGUI( new Rect( 0, 0, Screen.width, Screen.height ), (Texture2D)Resources.Load( "GUI/game/Menu/bg_black" ), new Color( 0, 0, 0, 0.9f ) );
		menu.AddItem( bg );

		GUIStyle styleText = MenuUtils.getSkin().GetStyle( "LabelMessage" );
		Vector2 size = MenuUtils.calculateFont( aText, "LabelMessage" );
		ItemMenu label = new ItemMenu( ItemMenu.TypeComponent.cp_label, string.Empty );
		label.configureGUI( new Rect( ( Screen.width - size.x ) * 0.5f, Screen.height * 0.3f, size.x, size.y ), aText, styleText );
		menu.AddItem( label );

		MenuLayout layout = new MenuLayout();
		Rect rect = new Rect( 0, 0, Screen.height * 0.2f, Screen.height * 0.12f );
		foreach( TypeButton typeButton in aButtons ){
			// A fresh local for each button, so each handler reports its own type rather than one
			// shared loop variable.
			TypeButton current = typeButton;
			ItemMenu button = new ItemMenu( ItemMenu.TypeComponent.cp_button_image, current.ToString() );
			button.configureButtonImage( rect, current == TypeButton.tb_Yes ? "Yes" : "No", new GUIStyle(), styleText );
			button.click += delegate( string aName ){
				if( click != null ){
					click( current );
				}
			};
			menu.AddItem( button );
			layout.Add( button );
		}
		// Spreads the buttons with equal gaps across the area, then centres them as a block on its
		// middle line. On an 800x600 screen, two 120-wide buttons land at x 253.3 and 426.7, and
		// at y 324.
		Rect area = new Rect( Screen.width * 0.25f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.2f );
		layout.Align( MenuLayout.TypeAlign.ta_horizontal, area );
		layout.Align( MenuLayout.TypeAlign.ta_vertical, area, false );
	}

	public bool isShowing()
	{
		return showing;
	}

	public void setShowing( bool aValue )
	{
		showing = aValue;
	}

	/// <summary>Call from OnGUI.</summary>
	public void Show()
	{
		if( showing && menu != null ){
			menu.OnDrawItems();
		}
	}
}
