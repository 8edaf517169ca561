/*
 * Backup data for players. SYBackupPlayer is a read-only snapshot of HP, MP and an integer x/y
 * position set once in its constructor, and SYBackupGameData keeps such snapshots keyed by string.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYBackupPlayer
{
	private int m_hp;
	public int HP { get { return m_hp; } }
	
	private int m_mp;
	public int MP { get { return m_mp; } }
	
	private int m_x;
	public int X { get { return m_x; } }
	
	private int m_y;
	public int Y { get { return m_y; } }
	
	public SYBackupPlayer(int hp, int mp, int x, int y)
	{
		m_hp = hp;
		m_mp = mp;
		m_x = x;
		m_y = y;
	}
	
}

public class SYBackupGameData {
	
	private Dictionary<string, SYBackupPlayer> m_BackupPlayers = new Dictionary<string, SYBackupPlayer>();
	public SYBackupGameData()
	{
		reset();
	}
	
	public void reset()
	{

	}
	
	public void save()
	{
	}
}
