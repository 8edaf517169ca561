/*
 * Converts between a seat number from 1 to 12 and a position on a 4 by 3 grid, with x from 0 to 3
 * and y from 0 to 2. Each constructor fills all three fields through the matching setPlace
 * overload, and the getters only read them back.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X.Requests;


/// <summary>
/// 캐릭터 자리(place)와 x,y 좌표 변환.
/// </summary>
public class SYCharacterPlace
{
	//===================================================================
	// member
	//===================================================================
	private int m_x;
	private int m_y;
	/// <summary>
	/// Stays 0 when the constructor gets an off-grid pair, since setPlace(x, y) then assigns
	/// nothing to it.
	/// </summary>
	private int m_place;

	//===================================================================
	// function
	//===================================================================
	
	public SYCharacterPlace( int place ) {
		setPlace( place );
	}
	
	public SYCharacterPlace( int x , int y ) {
		setPlace( x , y );
	}
	
	//==================================================================
	// 소수점 없이 x,y 좌표 
	//==================================================================
	public int x{
		get{ 
			return m_x;
		}
	}
	public int y{
		get{ 
			return m_y;
		}
	}
	//==================================================================
	// x,y 좌표에 따른 place
	//==================================================================
	public int place{
		get{ 
			return m_place;
		}
	}
	
	
	//==================================================================
	// place로 자리 세팅
	// @ place는 1 ~ 12
	//==================================================================
	public void setPlace( int place ) {
		
		m_place = place;

		// Equivalent to x = (place - 1) / 3 and y = (place - 1) % 3, so place 8 gives x 2, y 1.
		// Values outside 1 to 12 keep the earlier x and y while place still stores the input.
		switch( place )
		{
		case 1:
			m_x = 0;
			m_y = 0;
			break;
			
		case 2:
			m_x = 0;
			m_y = 1;
			break;
			
		case 3:
			m_x = 0;
			m_y = 2;
			break;
			
		case 4:
			m_x = 1;
			m_y = 0;
			break;
			
		case 5:
			m_x = 1;
			m_y = 1;
			break;
			
		case 6:
			m_x = 1;
			m_y = 2;
			break;
			
		case 7:
			m_x = 2;
			m_y = 0;
			break;
			
		case 8:
			m_x = 2;
			m_y = 1;
			break;
			
		case 9:
			m_x = 2;
			m_y = 2;
			break;
			
		case 10:
			m_x = 3;
			m_y = 0;
			break;
			
		case 11:
			m_x = 3;
			m_y = 1;
			break;
			
		case 12:
			m_x = 3;
			m_y = 2;
			break;
			
		}
	}

	
	/// <summary>
	/// Inverse mapping, place = x * 3 + y + 1, so x 3, y 2 gives 12. A pair outside the grid stores
	/// the coordinates but keeps the earlier place.
	/// </summary>
	public void setPlace( int x , int y ) {
		
		m_x = x;
		m_y = y;
		
		if( m_x == 0 && m_y == 0 ){
			m_place = 1;
		}
		if( m_x == 0 && m_y == 1 ){
			m_place = 2;
		}
		if( m_x == 0 && m_y == 2 ){
			m_place = 3;
		}
		
		if( m_x == 1 && m_y == 0 ){
			m_place = 4;
		}
		if( m_x == 1 && m_y == 1 ){
			m_place = 5;
		}
		if( m_x == 1 && m_y == 2 ){
			m_place = 6;
		}
		
		if( m_x == 2 && m_y == 0 ){
			m_place = 7;
		}
		if( m_x == 2 && m_y == 1 ){
			m_place = 8;
		}
		if( m_x == 2 && m_y == 2 ){
			m_place = 9;
		}
		
		if( m_x == 3 && m_y == 0 ){
			m_place = 10;
		}
		if( m_x == 3 && m_y == 1 ){
			m_place = 11;
		}
		if( m_x == 3 && m_y == 2 ){
			m_place = 12;
		}
	}
	
	
}
