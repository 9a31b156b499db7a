/*
 * Drives a game or menu scene. Start fades out the loading cover, finds or creates one shared
 * object named "! SHARED !" and hands it this Core. A menu scene (no GAME) only starts music;
 * otherwise it builds the tutorial level or the chosen level. The rest are helpers: pack-string
 * parsing, progress stored in reflected fields, slow motion, timed messages, shuffles, hex
 * colours, camera shake and level-file lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Core : MonoBehaviour
{
	public Image WHITEBG;
	public LineRenderer LINE;
	public Thinksquirrel.Utilities.CameraShake CAMERA_SHAKE;
	public Exploder.ExploderObject EXPLODER;
	public Text MESSAGE_TEXT;
	public Color MESSAGE_COLOR;
	public GameObject SHARED_PREFAB;

	[HideInInspector]
	public List<string> LEVELS = new List<string>();
	[HideInInspector]
	public string FINAL = string.Empty;
	[HideInInspector]
	public List<string> ATT = new List<string>();
	[HideInInspector]
	public int SUCCESS_COUNT = 0;
	[HideInInspector]
	public int LAST_SUCCESS_COUNT = 0;
	[HideInInspector]
	public int ATT_COUNT = 0;
	private int GEN_COUNT = 0;
	private int TIME_COUNT = 500;
	private float TIME = 0.0f;
	public GameObject FIREWORKS;

	[HideInInspector]
	public bool LOCK;

	public string[] DATA;

	public Game GAME;
	public Shared SHARED;
	public Drag DRAG;
	public GameColorChanger GAMECOLORCHANGER;
	public MenuColorChanger MENUCOLORCHANGER;
	public NextLevel NEXT_LEVEL;
	public LevelComplete LEVEL_COMPLETE;
	public Tutorial TUTORIAL;

	private Color CLR = Color.black;
	public Shadow SHADOW;
	public Outline OUTLINE;
	public Image LOADBG;

	void Start ()
	{
		FADE();

		SET_SHARED();
		SHARED.SET_OPTIONS();

		if (GAME == null)
		{
			SHARED.AUDIO.playMusic("music1", 0.7f);
			SHARED.TUTORIAL = false;
			return;
		}

		string LEVEL = SHARED.CHOSEN_LEVEL;

		if (SHARED.TUTORIAL)
		{
			LEVEL = TUTORIAL.LEVELS[0];
			TUTORIAL.init();
			GAME.BUILD(LEVEL);
		}else
		{
			Destroy (TUTORIAL.gameObject);
			LOAD_LEVEL(LEVEL);
		}

	}

	public void LOAD_LEVEL(string L)
	{
		// PACK must split on " - " into at least three parts. DATA[2] is parsed as a level number
		// in ADD_MAX_LEVEL, and DATA[0] and DATA[1] form the progress field name.
		DATA = SPLIT(SHARED.PACK, " - ");
		GAME.LEVEL_TEXT.text = DATA[2];
		GAME.BOTTOM_TEXT.text = DATA[0] + "  -  " + DATA[1] + "  gem";
		NEXT_LEVEL.init();
		GAME.BUILD(L);
	}

	void SET_SHARED()
	{
		// Reusing an existing object keeps one shared instance, and init runs only on a freshly
		// created one. Audio.init is guarded, so calling it here on every scene start is harmless.
		if (GameObject.Find("! SHARED !") != null)
		{
			SHARED = GameObject.Find("! SHARED !").GetComponent<Shared>();
		}else
		{
			GameObject G = Instantiate(SHARED_PREFAB);
			G.name = "! SHARED !";
			SHARED = G.GetComponent<Shared>();
			SHARED.init();
		}

		SHARED.AUDIO.CORE = SHARED.CORE = this;
		SHARED.AUDIO.init();
	}

	/// <summary>
	/// Coroutine. ATT must not be empty, and a removal in the loop leaves ATT_COUNT on the next
	/// entry. An attempt is kept only if its LAST_SUCCESS_COUNT is between 3 and 100. Each pass
	/// waits 0.5 s, or 15 s after freeing memory once reserved memory passes 2.5e9 bytes.
	/// </summary>
	IEnumerator GEN()
	{

		string[] L = new Levels().LEVEL_PACK1;

		for(int i = 0; i < L.Length; i++)
		{
			LEVELS.Add(L[i]);
		}

		Generator G = gameObject.AddComponent<Generator>();
		G.GET_ATT();
		Destroy(G);

		while(SUCCESS_COUNT < 5000)
		{
			G = gameObject.AddComponent<Generator>();
			G.BEGIN(ATT[ATT_COUNT]);
			
			if (LAST_SUCCESS_COUNT < 3 || LAST_SUCCESS_COUNT > 100)
			{
				ATT.RemoveAt(ATT_COUNT);
			}else
			{
				ATT_COUNT ++;
			}
			
			if (ATT_COUNT > ATT.Count-1) ATT_COUNT = 0;
			
			if (LAST_SUCCESS_COUNT > 0) print(SUCCESS_COUNT);
			
			Destroy(G);

			GEN_COUNT ++;
			TIME = 0.5f;

			if (Profiler.GetTotalReservedMemory() > 2500000000)
			{
				print ("CLEANING!!!");
				TIME = 15.0f;
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
			}

			yield return new WaitForSeconds(TIME);
		}

		print ("Success Count: " + SUCCESS_COUNT);
		SHARED.AUDIO.playSound("fireworks");
	}

	void RANDOMIZE_LEVELS()
	{
		TextAsset T = Resources.Load("data MASTER 1 GEM") as TextAsset;
		string[] L = SPLIT(T.text, ",");
		string A = string.Empty;

		// Needs at least 5000 entries; they are joined back with commas and the count is printed.
		for (int i = 0; i < 5000; i++)
		{
			A += L[i];

			if (i < 4999) A += ",";
		}
		print (SPLIT(A,",").Length);
	}

	/// <summary>
	/// Two chained stages share CLR. Shadow and outline alpha go from 0.5 to 0 over 1 s, then FADE2
	/// fades the white loading image from 1 to 0 and FADE_DONE hides it.
	/// </summary>
	public void FADE()
	{
		LOADBG.gameObject.SetActive(true);

		CLR = Color.black; CLR.a = 0.5f;
		iTween.ValueTo(SHADOW.gameObject, iTween.Hash("from", 0.5f, "to", 0.0f, "time", 1.0f, "easetype", "linear", "onupdate", "FADING", "onupdatetarget", gameObject, "oncomplete", "FADE2", "oncompletetarget", gameObject));
	}

	public void FADE2()
	{
		SHADOW.gameObject.SetActive(false);

		CLR = Color.white;
		iTween.ValueTo(LOADBG.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "easetype", "linear", "onupdate", "FADING2", "onupdatetarget", gameObject, "oncomplete", "FADE_DONE", "oncompletetarget", gameObject));
	}

	void FADE_DONE()
	{
		LOADBG.gameObject.SetActive(false);
	}

	void FADING2(float A)
	{
		CLR.a = A;
		LOADBG.color = CLR;
	}

	void FADING(float A)
	{
		CLR.a = A;
		SHADOW.effectColor = OUTLINE.effectColor = CLR;
	}

	void Update ()
	{
		SLOW_MOTION();
	}

	[HideInInspector]
	public float slowMotionSpeed = 1.0f;
	[HideInInspector]
	public float slowMoTime = 0.0f;
	[HideInInspector]
	public float slowMoStart = 0.0f;
	void SLOW_MOTION()
	{
		if (slowMotionSpeed >= 1.0f) return;

		// deltaTime is already scaled, so dividing by the speed counts real seconds. At speed 0.2
		// a scaled 0.0032 s frame removes 0.016 s.
		slowMoTime -= Time.deltaTime * (1.0f / slowMotionSpeed);

		if (slowMoTime < 0.0f)
		{
			slowMotionSpeed = 1.0f;
		}

		// Runs after the reset, so the frame that ends slow motion restores timeScale 1 and
		// fixedDeltaTime 0.02. Scaling fixedDeltaTime keeps physics steps per real second
		// unchanged.
		Time.timeScale = slowMotionSpeed;
		Time.fixedDeltaTime = slowMotionSpeed * 0.02f;
	}

	public void SLOWMO(float S = 0.2f, float T = 3.0f)
	{
		slowMotionSpeed = S;
		slowMoTime = T;
	}

	public GameObject NO_CON;
	public GameObject CONNECTING_GO;
	public Text CONNECTING_TEXT;
	public int MAX_LEVEL()
	{
		// With DATA[0] "easy" and DATA[1] "3" the field is "E3". GetField returns null for a
		// missing field, which then throws.
		string x = DATA[0][0].ToString().ToUpper() + DATA[1];
		return (ObscuredInt)SHARED.GetType().GetField(x).GetValue(SHARED);
	}

	public void ADD_MAX_LEVEL()
	{
		string x = DATA[0][0].ToString().ToUpper() + DATA[1];
		ObscuredInt L = int.Parse(DATA[2])+1;
		// Unlocking stops once the next level would pass 5001.
		if (L > 5001) return;
		SHARED.GetType().GetField(x).SetValue(SHARED, L);

		ES2.Save<int>(L, "skyspark.sav?tag="+x+"&encrypt=true&password=6"+x+"3"+x[0].ToString()+"0"+x[1].ToString()+"9");
	}

	public void CONNECTING(string S)
	{
		// Integer Random.Range excludes its maximum, giving gem10–gem14 and chimes1–chimes5, all
		// names Audio loads.
		SHARED.AUDIO.playSound("gem" + Random.Range(10,15));
		SHARED.AUDIO.playSound("chimes" + Random.Range(1,6), 0.5f);
		CONNECTING_GO.SetActive(true);
		CONNECTING_TEXT.text = S;
	}

	public void APP_STORE()
	{
		SHARED.AUDIO.playSound("gem" + Random.Range(10,15));
		Application.ExternalEval("window.open('https://itunes.apple.com/us/app/skyspark/idAPP_STORE_ID','Skyspark')");
	}

	public void SET_CHILDREN(GameObject G, bool A = true)
	{
		// GetComponentsInChildren includes inactive objects and G itself, so the root is toggled
		// too.
		foreach(Transform child in G.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.SetActive(A);
		}
	}

	public void SET_COLORS(Color CLR)
	{
		GAMECOLORCHANGER.LIGHT.color = CLR;
		GAMECOLORCHANGER.updateColor();
	}

	public string[] SPLIT(string S, string T = " | ")
	{
		// Empty entries are kept, so positions stay fixed for index-based reads.
		return S.Split(new[]{T}, System.StringSplitOptions.None);
	}

	public GameObject FX(GameObject E, Transform C)
	{
		return Instantiate(E, C.position, Quaternion.identity) as GameObject;
	}

	public void RNG_INT(int[] arr)
	{
		// In-place Fisher–Yates shuffle; r ranges 0..i because the integer maximum is exclusive.
		// Arrays of length 0 or 1 are left as they are.
		for ( var i = arr.Length - 1; i > 0; i-- )
		{
			var r = Random.Range(0, i + 1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}
	
	public void RNG_STR(string[] arr)
	{
		for ( var i = arr.Length - 1; i > 0; i-- )
		{
			var r = Random.Range(0, i + 1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}

	public Color HexToColor(string aStr)
	{
		Color result = new Color(0,0,0);
		// Expects "RRGGBB" or "RRGGBBAA" with no '#'. "FF8000" gives r 1, g 0.502, b 0 and alpha
		// 1. Null or empty gives opaque black, and a non-empty string shorter than six characters
		// throws.
		if (aStr != null && aStr.Length > 0)
		{
			string s = aStr;
			result.r = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			result.g = int.Parse(s.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			result.b = int.Parse(s.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			if (s.Length == 8)
				result.a = int.Parse(s.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			else
				result.a = 1;
		}
		return result;
	}

	public void SHAKE(int DMG)
	{
		float M = DMG;
		// Cancelling first keeps shakes from stacking. DMG 20 gives s = 1 and X = (6.67, 2.5, 4).
		CAMERA_SHAKE.CancelShake();
		float s = DMG/20.0f;
		Vector3 O = new Vector3(s,s,s);
		Vector3 X = new Vector3(M/3.0f, M/8.0f, M/5.0f);
		CAMERA_SHAKE.Shake(CAMERA_SHAKE.shakeType, 2, O, X, 0.05f*M, 50.0f, 0.2f, 1.0f, true);
	}

	public void MESSAGE(string M, bool CLR = false, bool HINT = false)
	{
		iTween.StopByName("MessageAlpha");
		iTween.StopByName("MessageScale");

		// Unless CLR is true, the text resets to a red tint; otherwise the caller's MESSAGE_COLOR
		// is kept.
		if (!CLR) MESSAGE_COLOR = new Color(1,0.35f,0.35f,1);
		MESSAGE_TEXT.transform.localScale = Vector3.zero;
		MESSAGE_TEXT.color = MESSAGE_COLOR;
		MESSAGE_TEXT.text = M;
		MESSAGE_TEXT.gameObject.SetActive(true);

		MESSAGE_TEXT.rectTransform.localPosition = new Vector3(0,HINT ? -262.0f : 70.0f,0);

		// Cancelling the pending call lets a rapid second message restart the animation rather
		// than run two.
		CancelInvoke("MESSAGE_TWEEN");
		Invoke ("MESSAGE_TWEEN", 0.1f);
	}

	void MESSAGE_TWEEN()
	{
		iTween.StopByName("MessageScale");
		iTween.StopByName("MessageAlpha");

		SHARED.AUDIO.playSound("error", 1f, 0.9f + Random.Range(0f, 0.3f));
		iTween.ScaleTo(MESSAGE_TEXT.gameObject, iTween.Hash("name", "MessageScale", "delay", 0.1f, "scale", Vector3.one, "time", 0.3f, "easeType", "easeOutBack"));
		// The text stays fully visible for 3 s, then fades over 3 s.
		iTween.ValueTo(MESSAGE_TEXT.gameObject, iTween.Hash("name", "MessageAlpha", "delay", 3f, "from", 1f, "to", 0, "time", 3f, "easeType", "easeInExpo", "onupdate", "MESSAGE_ALPHA", "onupdatetarget", gameObject));
	}

	void MESSAGE_ALPHA(float A)
	{
		// Reads the current colour so only alpha changes. At zero it hides the text and restores
		// its scale.
		MESSAGE_COLOR = MESSAGE_TEXT.color;
		MESSAGE_COLOR.a = A;
		MESSAGE_TEXT.color = MESSAGE_COLOR;

		if (A == 0.0f)
		{
			MESSAGE_TEXT.transform.localScale = new Vector3(1,1,1);
			MESSAGE_TEXT.gameObject.SetActive(false);
		}
	}

	public string GET_LEVEL(string P, int L)
	{
		TextAsset T = Resources.Load("Levels/"+P) as TextAsset;
		string[] S = SPLIT(T.text,",\n");
		// L is 1-based: L = 1 returns the first entry.
		string A = S[L-1];
		S = null;
		T = null;
		// Dropping both references first lets the unload free the text asset.
		Resources.UnloadUnusedAssets();
		return A;
	}
}
