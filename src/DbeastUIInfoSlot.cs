/*
 * Pairs a DbeastUIInfo with its list position and a selection flag that starts false and changes
 * only through SetSelect.
 */
using UnityEngine;
using SimpleJSON;

public class DbeastUIInfoSlot
{
	public DbeastUIInfo equipInfo;
	public int index;
	public bool select;

	public DbeastUIInfoSlot( int _index, DbeastUIInfo _equipInfo )
	{
		index = _index;
		equipInfo = _equipInfo;
		select = false;
	}

	public void SetSelect( bool _select )
	{
		select = _select;
	}
}
