/*
 * Plays background music and sound effects through two AudioSources, one for BGM and one shared by
 * effects and jingles. Start forces both flags on, then Initialize replaces them with the on/off
 * flags and volumes stored in PlayerPrefs. BGM tracks are chosen by enum value and are not
 * restarted when the same track is requested again. Looping effects can be reference-counted, so
 * several callers share one loop that stops only after the last release.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{

	// Singleton
	private static SoundManager s_instance = null;
	
	public AudioSource		audioBgm;
	public AudioSource		audioEffect;

	public bool             soundEffect = true;
	public bool             soundBgm = true;
	
	float           volumeBgm = 1.0f;
	float           volumeEffect = 1.0f;
	
	public enum SoundBGM
	{
		None =0,
		Main,
		BlackSmith,
		Guild,
		Battle,
		Raid,
		/// <summary>
		/// Enum values index bgmAudioList minus one: Main (1) uses element 0, Raid (5) uses element
		/// 4, Arena (7) uses element 6, and None (0) is rejected.
		/// </summary>
		Arena = 7,
	}
	
	public List<AudioClip> jingleAudioList  = new List<AudioClip>();
	public List<AudioClip> effectAudioList = new List<AudioClip>();
	public List<AudioClip> bgmAudioList    = new List<AudioClip>();

	public static SoundManager Instance
    {
        get
        {
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if(null == s_instance)
                {
					// When no instance is in the scene, takes the component from the GameObject
					// returned by SYResourceManager for "sound"/"SoundManager".
					GameObject prefab = SYResourceManager.loadAssetGameObject("sound", "SoundManager");
					s_instance = prefab.GetComponent<SoundManager>();
                }
            }
            return s_instance;
        }
    }
	// Use this for initialization
	void Start ()
	{
		soundEffect	= true;
		soundBgm	= true;
		Initialize();
	}
	// Update is called once per frame
	void Update ()
	{
	}

    public void Initialize()
    {
        DontDestroyOnLoad(this);

        // On first launch there is no stored flag, so "Y" and a volume of 1.0 are written as
        // defaults for BGM and then for effects.
        if (PlayerPrefs.GetString("SoundBgm").Length == 0)
        {
            PlayerPrefs.SetFloat("Option_BGMVolume", 1.0f);
            PlayerPrefs.SetString("SoundBgm", "Y");
        }

        if (PlayerPrefs.GetString("SoundEffect").Length == 0)
        {
            PlayerPrefs.SetFloat("Option_EFFECTVolume", 1.0f);
            PlayerPrefs.SetString("SoundEffect", "Y");
        }

        if (PlayerPrefs.GetString("SoundBgm") == "Y")
        {
            SetSoundBgm(true);

            volumeBgm = PlayerPrefs.GetFloat("Option_BGMVolume");
        }
        else
        {
            // When a channel is switched off its volume is set to 0, in addition to clearing the
            // flag.
            SetSoundBgm(false);

            volumeBgm = 0.0f;
        }

        if (PlayerPrefs.GetString("SoundEffect") == "Y")
        {
            soundEffect = true;

            volumeEffect = PlayerPrefs.GetFloat("Option_EFFECTVolume");
        }
        else
        {
            soundEffect = false;

            volumeEffect = 0.0f;
        }

        audioBgm.volume = volumeBgm;
        audioEffect.volume = volumeEffect;

        // Claims the singleton here too, so the instance that initialized becomes the one Instance
        // returns.
        s_instance = this;
    }

    public void Terminate()
    {
        DestroyImmediate(this.gameObject);
    }

	// Audio Listener
	public void SoundPause()
	{
		AudioListener.pause = true;
	}
	
	public void SoundResume()
	{
		AudioListener.pause = false;
	}

	// Volume
	public float GetBgmVolume()
	{
		return volumeBgm;
	}

	public float GetEffectVolume()
	{
		return volumeEffect;
	}

	public void SetBgmVolume(float _volume)
	{
		// Keeps the field and the AudioSource volume equal, so GetBgmVolume reports the value
		// actually in use.
		audioBgm.volume = volumeBgm = _volume;
	}

	public void SetEffectVolume(float _volume)
	{
		audioEffect.volume = volumeEffect = _volume;
	}
	
	// Play
	public bool PlayEffectSoundLoop(int _index, bool _loop)
	{
		if(!soundEffect)
			return false;
		
		if(_index >= effectAudioList.Count)
			return false;
		
		// With _loop false, the effect source is stopped and cleared whatever is playing on it;
		// _index is used only for the range check.
		audioEffect.loop = _loop;
		
		if(!_loop)
		{
			audioEffect.Stop();
			audioEffect.clip = null;
		}
		else
		{
			// If the source is already playing, it returns true without changing the clip, so a
			// looping request cannot replace a running sound.
			if(true == audioEffect.isPlaying)
				return true;
			
			AudioClip clip = effectAudioList[_index];
			audioEffect.clip = clip;
			audioEffect.loop = true;
			audioEffect.Play();
			
			audioEffect.Play();
		}
		
		return true;
	}
	
	public void StopEffectSound()
	{
		audioEffect.Stop();
		audioEffect.clip = null;
	}

	/// <summary>
	/// Maps an effect index to how many callers currently hold its loop.
	/// </summary>
	Dictionary<int, int> m_RetainSoundEffect = new Dictionary<int, int>();

	/// <summary>
	/// Example for index 3: two loop requests set the count to 1 (and start the loop), then 2. Two
	/// release requests lower it to 1, then 0; at 0 the entry is removed and the effect source is
	/// stopped. A release for an index not held does nothing.
	/// </summary>
	public void PlayEffectSoundLoop_Retain(int _index, bool _loop)
	{
		if(true == _loop)
		{
			if(m_RetainSoundEffect.ContainsKey(_index))
			{
				m_RetainSoundEffect[_index]++;
			}
			else
			{
				m_RetainSoundEffect[_index] = 1;
				
				PlayEffectSoundLoop(_index, _loop);
			}
		}
		else
		{
			if(m_RetainSoundEffect.ContainsKey(_index))
			{
				m_RetainSoundEffect[_index]--;
				
				if(0 == m_RetainSoundEffect[_index])
				{
					m_RetainSoundEffect.Remove(_index);
					
					PlayEffectSoundLoop(_index, _loop);
				}
			}
		}
	}

	/// <summary>
	/// Drops every hold on the index at once and stops the loop, whatever the count was.
	/// </summary>
	public void PlayEffectSoundLoopStop(int _index, bool _loop)
	{
		if(m_RetainSoundEffect.ContainsKey(_index))
		{
			m_RetainSoundEffect[_index] = 0;
			
			m_RetainSoundEffect.Remove(_index);
			
			PlayEffectSoundLoop(_index, _loop);
		}
	}

	public void PlayUISound(int _index)
	{
		PlayEffectSound(_index);
	}

	public void PlayJingleSound(int _index)
	{
		if(!soundEffect)
			return;
		
		if(_index >= jingleAudioList.Count)
			return;
		
		// Jingles share the effect source and its mute flag but are not suppressed by the skip
		// state; PlayOneShot lets them overlap other sounds.
		audioEffect.PlayOneShot(jingleAudioList[_index]);
	}
	
	/// <summary>
	/// Returns silently when effects are muted, while the game is skipping, or when the index is
	/// out of range.
	/// </summary>
	public void PlayEffectSound(int _index)
	{
		if(!soundEffect)
			return;
		
		if(SYGameLogicProcess.Instance.IsSkip() == true)
		{
			// 스킵버튼 눌렀을때 이펙트 사운드는 나지 않도록 한다.
			return;
		}

		if(_index >= effectAudioList.Count)
			return;
		
		if(SYGameLogicProcess.Instance.IsSkip() == true)
		{
			// 스킵버튼 눌렀을때 이펙트 사운드는 나지 않도록 한다.
			return;
		}
		audioEffect.PlayOneShot(effectAudioList[_index]);
	}

	SoundBGM reserveBgmSoundIndex;
	bool m_Is_Sequence = false;
	int m_LoopCount = 0;

	float m_Sequence_Start = 0;
	float m_Sequence_End = 0;

	public void PlayBgm(SoundBGM _index)
	{
		if(reserveBgmSoundIndex == _index)
			return;
		
		// The requested track is recorded before the mute check, so SetSoundBgm sees that a track
		// was asked for even while BGM is off.
		reserveBgmSoundIndex = _index;
		
		int index = (int)reserveBgmSoundIndex;
		
		if(!soundBgm)
			return;
		
		if(index-1 < 0 || index-1 >= bgmAudioList.Count)
			return;
		
		// Clears the sequence state, so a plain looping track replaces any sequence playback.
		m_LoopCount = 0;
		m_Is_Sequence = false;
		
		audioBgm.clip = bgmAudioList[index-1];
		audioBgm.loop = true;
		audioBgm.Play();
	}
	
	public void PlayBgmSequence(SoundBGM _index, float start, float end)
	{
		if(reserveBgmSoundIndex == _index)
			return;
		
		reserveBgmSoundIndex = _index;
		
		int index = (int)reserveBgmSoundIndex;
		
		if(!soundBgm)
			return;
		
		if(index-1 < 0 || index-1 >= bgmAudioList.Count)
			return;
		
		// Stores the start and end values and marks sequence mode; the clip is set to not loop.
		m_Is_Sequence = true;
		m_LoopCount = 0;
		
		m_Sequence_Start = start;
		m_Sequence_End = end;
		
		AudioClip clip = bgmAudioList[index-1];
		audioBgm.clip = clip;
		audioBgm.loop = false;
		audioBgm.PlayDelayed(21.0f);
		audioBgm.PlayOneShot(clip);
	}

	public void SetSoundEffect(bool _soundEffect)
	{
		soundEffect = _soundEffect;
	}

	public void SetSoundBgm(bool _soundBgm)
	{
		soundBgm = _soundBgm;
		
		if(soundBgm)
		{
			// Turning BGM on resumes playback only if some track has been requested since startup.
			if(reserveBgmSoundIndex != 0)
				audioBgm.Play();
		}
		else
			audioBgm.Stop();
	}

	public bool GetSoundEffect()
	{
		return soundEffect;
	}

	public bool GetSoundBgm()
	{
		return soundBgm;
	}

	public void SoundSettingEffect(bool _effect)
	{
		soundEffect = _effect;
	}

	public void SoundSettingBgm(bool _bgm)
	{
		// No-op when the flag already matches, so an unchanged setting never restarts or stops the
		// music.
		if(soundBgm == _bgm)
			return;
		
		soundBgm = _bgm;
		
		SetSoundBgm(soundBgm);
	}

	public void SoundSetting(bool _bgm, bool _effect)
	{
		SoundSettingEffect(_effect);
		SoundSettingBgm(_bgm);
	}

}
