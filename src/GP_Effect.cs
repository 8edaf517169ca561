/*
 * Moves a transform along a curved arc from a fixed start point to one of several end points,
 * picked at random and shifted by a random offset, then destroys its own GameObject. Start
 * launches the coroutine, which calls ActionCurve every frame with the same start time.
 * ActionCurve places the transform by spherical interpolation around a pivot below the path's
 * midpoint. The loop ends once the elapsed time exceeds m_MoveDuration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GP_Effect:MonoBehaviour
{
    #region Inspector Property Field
    [Tooltip("tk2d sprite 이미지.")]
    public tk2dSprite m_spriteObject = null;
    [Tooltip("이동될 본체 오브젝트.")]
    public Transform m_MoveTransform = null;
    [Tooltip("본체에 따라 움직이는 이펙트.")]
    public GameObject m_effectObject = null;
    [Tooltip("이동 시작점 위치.")]
    public Vector3 m_MoveStartPosition = Vector3.zero;
    [Tooltip("이동될 기본 위치 리스트")]
    public List<Vector3> m_MoveEndPositions;
    [Tooltip("이동될 위치의 랜덤 폭.")]
    public Vector3 m_MovePositionRandomRange = Vector3.zero;
    [Tooltip("이동될 총 시간.")]
    public float m_MoveDuration = 0;
    #endregion

    void Start()
    {
        StartCoroutine("C_GPDropEffect");
    }

    /// <summary>
    /// Slerps both points as offsets from a pivot half-way between them, lowered by one unit, so
    /// the path bows upward instead of running straight. Only x and y are written; z keeps its
    /// current local value. Example: start (0,0,0) and target (4,0,0) give pivot (2,-1,0) and
    /// offsets (-2,1,0) and (2,1,0); at interpo 0.5 the result is (0,2.24,0) + pivot = (2,1.24,0).
    /// Returns true while interpo is below 1.
    /// </summary>
    bool ActionCurve( Transform _tran, Vector3 _startPos, Vector3 _targetPos, float _startTime, float _playTime )
    {
        Vector3 endPos = _targetPos;
        Vector3 localpos = _tran.localPosition;
        Vector3 altitudeEnd = (_startPos + endPos) * 0.5f;
        altitudeEnd += new Vector3( 0.0f, -1.0f, 0.0f );
        Vector3 startPos = _startPos - altitudeEnd;
        endPos = endPos - altitudeEnd;

        
        // 시작 후 시간.
        float interpo = (Time.time - _startTime) / _playTime;  

        // Vector3.Slerp clamps interpo to 0..1, so frames after the end keep the transform at the
        // target. A zero _playTime on the first frame gives 0/0 = NaN, which the check below keeps
        // out of localPosition.
        Vector3 posLerp = Vector3.Slerp( startPos , endPos, interpo ) + altitudeEnd;

        localpos.x = posLerp.x;
        localpos.y = posLerp.y;
        //강종 방지
        if( localpos.x.ToString().CompareTo( "NaN" ) != 0 )
            _tran.localPosition = localpos;


        return  interpo >= 1.0f ? false : true;   // 움직임 끝났으면 리턴.
    }

    


    IEnumerator C_GPDropEffect()
    {

        // Random.Range with ints excludes the maximum, so any list index can be chosen. The offset
        // is a whole number in [0, range) minus half the range, centring it. Example: x range 20
        // gives 0..19, then -10..9.
        Vector3 endPos = m_MoveEndPositions[ Random.Range( 0, m_MoveEndPositions.Count ) ];
        Vector3 addRandom = new Vector3( Random.Range( 0, (int)m_MovePositionRandomRange.x ), Random.Range( 0, (int)m_MovePositionRandomRange.y ), 0 );
        addRandom -= new Vector3( m_MovePositionRandomRange.x*0.5f, m_MovePositionRandomRange.y*0.5f, 0 );
        endPos = endPos + addRandom;
        
        float startTime = Time.time;
        while(true)
        {
            float time = Time.time - startTime;
             ActionCurve( m_MoveTransform, m_MoveStartPosition, endPos, startTime, m_MoveDuration );
            // The break comes after placement, so the last frame runs with interpo past 1 and
            // leaves the transform exactly on endPos.
            if( time > m_MoveDuration )     break;

            yield return null;
        }

        GameObject.DestroyImmediate( this.gameObject );
    }
}
