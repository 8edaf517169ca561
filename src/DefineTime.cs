/*
 * Converts between DateTime and whole-second int timestamps counted from a fixed base moment
 * parsed from text, and turns a target timestamp into a countdown expressed as an offset from that
 * base.
 */
using System;


public class DefineTime
{
	public DefineTime()
	{

	}


	/**
	 * Date(년,월,주) -> 초로 반환
	 */
	public static int GetTimestamp( DateTime _dateTime )
	{
		int time = Convert.ToInt32( ( _dateTime - DateTime.Parse( "1970-01-01 09:00:00" ) ).TotalSeconds );
		
		return time;
	}

	public static int GetTimestamp()
	{
		return GetTimestamp( DateTime.Now );
	}

	/**
		timestamp를 시간으로 변환
	*/
	public static DateTime Timestamp2DateTime( int _timestamp )
	{
		return DateTime.Parse( "1970-01-01 09:00:00" ).AddSeconds( _timestamp );
	}

	/// <summary>
	/// Remaining seconds are the target minus (local now minus the server offset), returned as the
	/// base plus that many seconds. For example, target 1000, now 900 and offset 0 give the base
	/// plus 100 seconds.
	/// </summary>
	public static DateTime GetD_Day( int _timestamp, int _ServerSyncTime )
	{
		int time = _timestamp - (GetTimestamp() - _ServerSyncTime);

		return DateTime.Parse( "1970-01-01 09:00:00" ).AddSeconds( time );
	}

	public static DateTime GetD_Day( int _timestamp )
	{
		int time = _timestamp - GetTimestamp();

		return DateTime.Parse( "1970-01-01 09:00:00" ).AddSeconds( time );
	}
}
