using UnityEngine;

/// <summary>
/// The menus' skin, its styles sized from the screen height, and text measuring.
/// </summary>
public static class MenuUtils
{
	private static GUISkin skin;

	public static GUISkin getSkin()
	{
		if( skin == null ){
			skin = new GUISkin();
			skin.customStyles = new GUIStyle[]{
				createStyle( "LabelMessageGame", 0.08f ),
				createStyle( "LabelMessage", 0.05f ),
				createStyle( "LabelSubtitle", 0.04f ),
				createStyle( "LabelHeadAd", 0.07f ),
				createStyle( "LabelText", 0.035f )
			};
		}
		return skin;
	}

	private static GUIStyle createStyle( string aName, float aHeight )
	{
		GUIStyle style = new GUIStyle();
		style.name = aName;
		style.fontSize = (int)( Screen.height * aHeight );
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;
		return style;
	}

	/// <summary>Size of aText drawn in the skin's style aStyle.</summary>
	public static Vector2 calculateFont( string aText, string aStyle )
	{
		return getSkin().GetStyle( aStyle ).CalcSize( new GUIContent( aText ) );
	}
}
