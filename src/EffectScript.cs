/*
 * Mirrors an effect horizontally and can show two fading number labels over it for timing checks.
 * initEffect sets the root's x scale to 1 or -1 and then calls Flip, which stores the direction
 * and passes it to each LabelParticle, so each child transform switches between its first-seen
 * pose and its configured flip pose. startDebugTimer creates the two tk2d labels once, restarts
 * the object and starts one fade coroutine per label, using damageTimer and endTimer as the
 * delays.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Effect/EffectScript")]

[ExecuteInEditMode]
public class EffectScript : MonoBehaviour {

	[System.Serializable]
	public class LabelParticle
    {
		/// <summary>
		/// Set on the first SetEffect call only, so rotation and scale keep the pose from that
		/// moment and later False calls always restore it rather than the current pose.
		/// </summary>
		private bool init = false;
		public Transform tran;
		private Quaternion rotation;
		private Vector3 scale;
		public Vector3 FilpRotation;
		public Vector3 FilpScale;
		
		public void SetEffect(eDirection _direction)
		{
			if(!init)
			{
				rotation = tran.localRotation;
				scale = tran.localScale;
				init = true;
			}

			if(_direction == eDirection.False)
			{
				SetFalse();
			}
			else if(_direction == eDirection.True)
			{
				SetTrue();
			}
		}

        private void SetFalse()
        {
			tran.localRotation = rotation;
			tran.localScale = scale;
		}

		private void SetTrue()
		{
			// The flip rotation is written as Euler angles, while the restore path uses the saved
			// quaternion, so returning to False is exact.
			tran.localEulerAngles = FilpRotation;
			tran.localScale = FilpScale;
		}
    }
	
	public enum eDirection
    {
		True,
		False,
    }
	
	public float damageTimer = 0;
	public float endTimer = 1;

	public eDirection IsFlip = eDirection.False;
	public List<LabelParticle> particleList = new List<LabelParticle>();
	
	tk2dFontData m_FontData;
	tk2dTextMesh m_DamageTimerText;
	tk2dTextMesh m_EndTimerText;
	
	bool isDebug = false;
	
	public void initEffect(eDirection _direction)
    {
		if(_direction == eDirection.False)
		{
			// Replaces any previous x scale with exactly 1 or -1 and keeps y and z, so calling
			// this repeatedly never builds up a scale.
			transform.localScale = new Vector3(1,transform.localScale.y, transform.localScale.z);
		}
		else if( _direction == eDirection.True)
		{
			transform.localScale = new Vector3(-1,transform.localScale.y, transform.localScale.z);
		}

		Flip( _direction );
    }
	
	public void Flip(eDirection _direction)
	{
		IsFlip = _direction;
		
		for (int i = 0; i < particleList.Count; i++)
        {
			particleList[i].SetEffect( _direction );
        }
	}
	
	public void startDebugTimer()
	{
		if(m_FontData == null)
		{
			GameObject numberFont = Resources.Load("Font/tk2dNumerFontdata") as GameObject;
			m_FontData = numberFont.GetComponent<tk2dFontData>();
		}
		if(m_DamageTimerText == null)
        {
			GameObject numbers = new GameObject();
			numbers.transform.parent = this.transform;
			// Both labels share this spot, 100 units toward the camera on z.
			numbers.transform.localPosition = new Vector3(0, 0, - 100);
			
			m_DamageTimerText = numbers.AddComponent<tk2dTextMesh>();
			m_DamageTimerText.font = m_FontData;
			m_DamageTimerText.text ="1111";
		}
		
		if(m_EndTimerText == null)
        {
			GameObject numbers = new GameObject();
			numbers.transform.parent = this.transform;
			numbers.transform.localPosition = new Vector3(0, 0, - 100);
			
			m_EndTimerText = numbers.AddComponent<tk2dTextMesh>();
			m_EndTimerText.font = m_FontData;
			m_EndTimerText.text = "2222";
			
		}
		
		
		isDebug = true;
		
		
		
		//再시작시 비활성화 된 것들을 다시 활성화시켜줌.
		gameObject.SetActive(false);
		// Deactivating the object also stops coroutines running on its components, so fades from
		// an earlier call cannot overlap the two started below.
		gameObject.SetActive(true);
		
		
		// Hidden here and shown only after each label's own delay inside C_FadeOut.
		m_DamageTimerText.gameObject.SetActive(false);
		m_EndTimerText.gameObject.SetActive(false);
		
		StartCoroutine(C_FadeOut(m_DamageTimerText, 0.5f, damageTimer));
		StartCoroutine(C_FadeOut(m_EndTimerText , 0.5f , endTimer));
	}

	/// <summary>
	/// Alpha falls linearly from 1 to 0. With duration 0.5, at 0.2 s gap is 0.4 and alpha is 0.6.
	/// At 0.5 s or later alpha is set to 0 and the loop ends. Time.time is scaled time, so a
	/// timeScale of 0 freezes both the delay and the fade.
	/// </summary>
	System.Collections.IEnumerator C_FadeOut(tk2dTextMesh textObj, float duration, float delay)
    {
		yield return new WaitForSeconds(delay);
		
		textObj.gameObject.SetActive(true);
		textObj.color = Color.white;
		
		float startTime = Time.time;
		while (true)
		{
			float progressTime = Time.time - startTime;
			
			if(duration <= progressTime )
			{
				textObj.color = new Color(1,1,1,0);
				break;
			}
			
			float gap = progressTime / duration;
			textObj.color = new Color(1,1,1,1-gap);
			yield return null;
			
		}

		// 완료시 오브젝트 비활성화
		textObj.gameObject.SetActive(false);
	}
}
