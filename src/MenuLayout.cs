using System.Collections;
using UnityEngine;

/// <summary>
/// Places ItemMenus: side by side (ta_horizontal) or one under another (ta_vertical), evenly
/// spaced in a rect; or centred across that direction, in a rect or on a line.
/// </summary>
public class MenuLayout
{
	public enum TypeAlign{ ta_horizontal, ta_vertical }

	private ArrayList items = new ArrayList();

	public void Add( ItemMenu aItem )
	{
		items.Add( aItem );
	}

	public void ClearAll()
	{
		items.Clear();
	}

	/// <summary>Spreads the items along aAlign inside aRect with equal gaps, in the order added.</summary>
	public void Align( TypeAlign aAlign, Rect aRect )
	{
		bool horizontal = aAlign == TypeAlign.ta_horizontal;
		float total = 0;
		foreach( ItemMenu item in items ){
			total += horizontal ? item.getDimension().width : item.getDimension().height;
		}
		float gap = ( ( horizontal ? aRect.width : aRect.height ) - total ) / ( items.Count + 1 );
		float position = ( horizontal ? aRect.x : aRect.y ) + gap;
		foreach( ItemMenu item in items ){
			Rect d = item.getDimension();
			if( horizontal ){
				item.setDimension( position, d.y );
				position += d.width + gap;
			}else{
				item.setDimension( d.x, position );
				position += d.height + gap;
			}
		}
	}

	/// <summary>Centres the items in aRect: vertically for ta_vertical, horizontally for ta_horizontal.</summary>
	public void Align( TypeAlign aAlign, Rect aRect, bool aByItem )
	{
		if( aAlign == TypeAlign.ta_vertical ){
			Align( aAlign, aRect.y + aRect.height * 0.5f, aByItem );
		}else{
			Align( aAlign, aRect.x + aRect.width * 0.5f, aByItem );
		}
	}

	/// <summary>
	/// Centres the items on the line aLine (a y for ta_vertical, an x for ta_horizontal): each item
	/// on its own with aByItem, else the group as one block, keeping their offsets.
	/// </summary>
	public void Align( TypeAlign aAlign, float aLine, bool aByItem )
	{
		bool vertical = aAlign == TypeAlign.ta_vertical;
		float first = float.MaxValue, last = float.MinValue;
		foreach( ItemMenu item in items ){
			Rect d = item.getDimension();
			first = Mathf.Min( first, vertical ? d.y : d.x );
			last = Mathf.Max( last, vertical ? d.y + d.height : d.x + d.width );
		}
		foreach( ItemMenu item in items ){
			Rect d = item.getDimension();
			float start = vertical ? d.y : d.x;
			float size = vertical ? d.height : d.width;
			float moved = aByItem ? aLine - size * 0.5f : start + aLine - ( first + last ) * 0.5f;
			if( vertical ){
				item.setDimension( d.x, moved );
			}else{
				item.setDimension( moved, d.y );
			}
		}
	}
}
