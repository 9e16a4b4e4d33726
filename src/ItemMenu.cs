using UnityEngine;

/// <summary>
/// One element of a menu, drawn with IMGUI: an image tinted by a colour, a label, an image, or an
/// image button with its label. A click on the button raises click with the item's name, and
/// every click raises the static playSound.
/// </summary>
public class ItemMenu
{
	public enum TypeComponent{ cp_image_color, cp_label, cp_image, cp_button_image }

	public delegate void ClickHandler( string aName );
	public delegate void PlaySoundHandler();
	public event ClickHandler click;
	public static event PlaySoundHandler playSound;

	private TypeComponent type;
	private string name;
	private Rect dimension;
	private string text = string.Empty;
	private Texture2D texture;
	private Color color = Color.white;
	private GUIStyle style;
	private GUIStyle styleLabel;

	public ItemMenu( TypeComponent aType, string aName )
	{
		type = aType;
		name = aName;
	}

	/// <summary>cp_image_color: aTexture tinted by aColor.</summary>
	public void configureGUI( Rect aDimension, Texture2D aTexture, Color aColor )
	{
		dimension = aDimension;
		texture = aTexture;
		color = aColor;
	}

	/// <summary>cp_label: aText in aStyle.</summary>
	public void configureGUI( Rect aDimension, string aText, GUIStyle aStyle )
	{
		dimension = aDimension;
		text = aText;
		style = aStyle;
	}

	/// <summary>cp_image: aTexture as it is.</summary>
	public void configureGUI( Rect aDimension, string aText, Texture2D aTexture )
	{
		dimension = aDimension;
		text = aText;
		texture = aTexture;
	}

	/// <summary>cp_button_image: a button drawn in aStyle (its background is the image) with aText in aStyleLabel at its foot.</summary>
	public void configureButtonImage( Rect aDimension, string aText, GUIStyle aStyle, GUIStyle aStyleLabel )
	{
		dimension = aDimension;
		text = aText;
		style = aStyle;
		styleLabel = aStyleLabel;
	}

	public Rect getDimension()
	{
		return dimension;
	}

	public void setDimension( Rect aDimension )
	{
		dimension = aDimension;
	}

	public void setDimension( float aX, float aY )
	{
		dimension = new Rect( aX, aY, dimension.width, dimension.height );
	}

	public void OnDraw()
	{
		if( type == TypeComponent.cp_image_color ){
			Color old = GUI.color;
			GUI.color = color;
			GUI.DrawTexture( dimension, texture );
			GUI.color = old;
		}else if( type == TypeComponent.cp_label ){
			GUI.Label( dimension, text, style );
		}else if( type == TypeComponent.cp_image ){
			GUI.DrawTexture( dimension, texture );
		}else if( type == TypeComponent.cp_button_image ){
			bool clicked = GUI.Button( dimension, string.Empty, style );
			Vector2 size = styleLabel.CalcSize( new GUIContent( text ) );
			GUI.Label( new Rect( dimension.x + ( dimension.width - size.x ) * 0.5f, dimension.y + dimension.height - size.y, size.x, size.y ), text, styleLabel );
			if( clicked ){
				if( playSound != null ){
					playSound();
				}
				if( click != null ){
					click( name );
				}
			}
		}
	}
}
