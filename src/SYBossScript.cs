/*
 * Sets up a boss as an enemy character and plays its entrance. The boss starts 480 units to the
 * right of its placed position, runs back to it, then switches to idle.
 */
using UnityEngine;

public class SYBossScript : SYCharacterScript {

	// Use this for initialization
	void Start () {
		
	}

    public void init ( string id, int level, int pos_x, int pos_y, int size = 1 )
    {
        m_ID = id;
        IsEnemy = true;
        
        setCharacterType ( Character_Type.Boss, level, size );
        setPosition ( pos_x, pos_y );
    }

    // ボスの登場
    public void showAction()
    {
        // The placed position is captured before the offset is applied, so the tween ends where
        // setPosition in init put the boss.
        Vector3 org_pos = transform.localPosition;
        Vector3 tmp_pos = org_pos + new Vector3 ( 480, 0 );
        transform.localPosition = tmp_pos;

        runRun ();

        GetComponent<SYObjectMove>().duration = SYGameLogicProcess.Instance.m_ShowMonsterDuration;
        GetComponent<SYObjectMove>().from = transform.localPosition;
        GetComponent<SYObjectMove>().to = org_pos;
        GetComponent<SYObjectMove>().Start ();
        GetComponent<SYObjectMove>().EndCallObject = gameObject;
        GetComponent<SYObjectMove>().EndCallFunction = "Show_endMove";
    }

    public void Show_endMove()
    {
        // This is the end callback named in showAction, so it runs once the entrance tween
        // finishes.
        runIdle ();
    }
}
