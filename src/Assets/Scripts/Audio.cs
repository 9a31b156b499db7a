/*
 * Keeps a pool of thirty AudioSource components on this object: the first twenty-nine play effects
 * from a name-to-clip table loaded from Resources, and the last plays background music. init must
 * run before playSound or playMusic, which index the pool. The single effect loop (LOOP_SOURCE)
 * and the music both fade in through iTween value tweens that call back into this component by
 * method name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Audio : MonoBehaviour {
	public Core CORE;

	AudioSource LOOP_SOURCE;
	AudioSource[] SOURCE = new AudioSource[30];
	public Dictionary<string, AudioClip> SOUNDS = new Dictionary<string, AudioClip>();

	void Start () {
		init();
	}

	public void init()
	{
		// The last slot is filled only after the whole pool exists, so a filled slot means init
		// already ran; running it again would add more sources and make loadSounds throw on
		// duplicate keys.
		if (SOURCE[29] != null) return;

		for (int i = 0; i < SOURCE.Length; i++)
		{
			SOURCE[i] = gameObject.AddComponent<AudioSource>();
		}

		SOURCE[29].loop = true;

		loadSounds();
	}

	public void loadSounds()
	{
		string[] s = new string[]{"chimesLoop", "error", "hintUsed", "levelComplete", "purchaseSuccess", "reset", "toggle", "fireworks"};
		
		List<string> L = new List<string>();
		
		// Each entry expands to numbered names, so "gem" with 14 yields gem1 through gem14.
		Dictionary<string, int> D = new Dictionary<string, int>(){ {"gem", 14}, {"chimes", 5}, {"explosion", 8}, {"close", 3}, {"hint", 3}, {"open", 3}, {"undo", 3} };
		
		foreach(KeyValuePair<string, int> A in D)
		{
			for(int i = 0; i < A.Value; i++)
			{
				L.Add(A.Key+(i+1).ToString());
			}
		}
		
		for(int i = 0; i < s.Length; i++)
		{
			L.Add(s[i]);
		}
		
		for(int i = 0; i < L.Count; i++)
		{
			SOUNDS.Add(L[i], Resources.Load("Sounds/" + L[i]) as AudioClip);
		}
	}

	public void playSound(string S, float V = 1.0f, float P = 1.0f, bool loop = false)
	{
		if (!CORE.SHARED.SOUNDS_ON) return;

		// Stops before index 29 so the music source is never taken; the first idle source wins,
		// and if all twenty-nine are busy the sound is dropped.
		for (int i = 0; i < SOURCE.Length-1; i++)
		{
			if (SOURCE[i].isPlaying) continue;
			
			// An unknown name throws KeyNotFoundException.
			SOURCE[i].clip = SOUNDS[S];
			SOURCE[i].pitch = P;
			SOURCE[i].time = 0.0f;
			SOURCE[i].volume = V;
			
			// A second loop request while one runs plays on an ordinary source instead.
			if (loop && LOOP_SOURCE == null)
			{
				SOURCE[i].loop = true;
				SOURCE[i].time = Random.Range (0.0f, SOURCE[i].clip.length * 0.9f);
				LOOP_SOURCE = SOURCE[i];
				
				SOURCE[i].volume = 0.0f;
				
				iTween.StopByName("soundLoop");
				iTween.ValueTo(gameObject, iTween.Hash("name", "soundLoop", "delay", 0.1f, "from", 0, "to", V, "time", 1.0f, "easeType", "linear", "onupdate", "SOUND_LOOP_VOL", "onupdatetarget", gameObject)); 
			}
			
			SOURCE[i].Play();
			break;
		}
	}

	void SOUND_LOOP_VOL(float A)
	{
		LOOP_SOURCE.volume = A;
	}

	public void stopSoundLoop()
	{
		if (LOOP_SOURCE == null)return;
		
		iTween.StopByName("soundLoop");
		LOOP_SOURCE.Stop();
		LOOP_SOURCE.loop = false;
		LOOP_SOURCE = null;
	}

	public void playMusic(string A, float V = 1.0f)
	{
		// Setting clip.name below is what lets this check recognise the current track and leave it
		// playing.
		if (SOURCE[29].clip != null && A == SOURCE[29].clip.name) return;
		
		if (SOURCE[29].isPlaying)
			SOURCE[29].Stop();
		
		iTween.StopByName("PlayMusic");
		SOURCE[29].clip = Resources.Load("Music/" + A) as AudioClip;
		SOURCE[29].clip.name = A;
		SOURCE[29].volume = 0.0f;
		SOURCE[29].time = Random.Range(0.0f, SOURCE[29].clip.length * 0.9f);
		SOURCE[29].Play();

		// The track starts paused when music is off, so RESUME_MUSIC picks up at the random
		// offset.
		if (!CORE.SHARED.MUSIC_ON)SOURCE[29].Pause();
		
		iTween.ValueTo(gameObject, iTween.Hash("name", "PlayMusic", "delay", 0.1f, "from", 0, "to", V, "time", 3.0f, "easeType", "linear", "onupdate", "AMBIENT_VOL", "onupdatetarget", gameObject));
	}

	public void MUTE_MUSIC()
	{
		SOURCE[29].Pause();
	}

	public void RESUME_MUSIC()
	{
		SOURCE[29].Play();
	}

	void AMBIENT_VOL(float A)
	{
		SOURCE[29].volume = A;
	}
}
