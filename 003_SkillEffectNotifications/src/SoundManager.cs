/*
 * Keeps one shared audio object that owns every AudioSource it plays through. Awake adds all of
 * them as components on its own GameObject: a timer loop, an ambient loop, eight effect sources,
 * two background-music pool sources, one timed loop and two move sources. Effects are found by id
 * in ConfigData.theSoundTable, loaded through ObjectLoader from "sfx", and cached in
 * EffectClipDic. Background music comes from instantiated prefabs whose SoundController is kept in
 * mainBGM. SetBaseSoundEffect must run before the move and dice methods, because it fills their
 * clips and sets isMute. The PlayerPrefs keys "BGM" and "SFX" gate playback, with 1 or more
 * meaning on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	private static SoundManager _instance;
	public List<AudioSource> BGMSourcePool = new List<AudioSource>();
	public Dictionary<string,AudioClip> EffectClipDic = new Dictionary<string, AudioClip>();

	[Range(0.0f, 1.0f)]
	public float BGMVolume;

	[Range(1.0f, 10.0f)]
	public float EffectDistance;

	[Range(0.0f, 1.0f)]
	public float EffectVolume;

	public List<AudioClip> BGMClipList;
	
	[SerializeField]
	private AudioClip defaultBGMClip;
	
	/// <summary>
	/// Reuses any SoundManager already in the scene; otherwise it creates a GameObject named
	/// SoundManager and adds the component, which runs Awake and builds the sources.
	/// </summary>
	public static SoundManager Instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (!_instance) {
					GameObject SM = new GameObject();
					SM.name = "SoundManager";
					_instance = SM.AddComponent(typeof(SoundManager)) as SoundManager;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// GetBGMFadeInSource and GetBGMFadeOutSource compare the two pool entries against this
	/// reference.
	/// </summary>
	private AudioSource currentSource;

	public TweenVolume bgmFadeInTween;
	public TweenVolume bgmFadeOutTween;

	int currentBGMIndex = 0;

	public List<string> listMainBGM;
	public SoundController mainBGM = null;

	AudioSource audioLoop;

	/// <summary>
	/// The eight-source pool that PlayEffect_ID(string, bool, bool) picks from, so up to eight
	/// effects overlap.
	/// </summary>
	AudioSource[] effect_source;
	int effectCount;
	AudioSource[] move_source;
	int moveCount;


	AudioSource effect_timer_source = null;
	AudioSource effect_ambient_source = null;

	AudioClip clip_rolldice = null;
	AudioClip[] lsDiceNum;

	bool isMute =false;


	/// <summary>
	/// Every source must exist before any Play call, since the play methods index these arrays and
	/// fields without creating sources.
	/// </summary>
	void Awake()
	{

		effect_timer_source = this.gameObject.AddComponent<AudioSource>();
		effect_timer_source.clip = null;
		effect_timer_source.loop = true;

		effect_ambient_source = this.gameObject.AddComponent<AudioSource>();
		effect_ambient_source.clip = null;
		effect_ambient_source.loop = true;

		effectCount = 8;

		effect_source = new AudioSource[effectCount];
		for (int i = 0; i < effectCount; i++) {
			effect_source[i] = this.gameObject.AddComponent<AudioSource>();
		}

		for(int j=0; j<2; j++)
		{
			BGMSourcePool.Add(this.gameObject.AddComponent<AudioSource>());
		}
		
		foreach(AudioSource source in BGMSourcePool)
		{
			source.volume = 0;
			source.playOnAwake = false;
			// A value of 0.5 mixes the music halfway between 2D and 3D.
			source.spatialBlend = 0.5f;
		}
		
		audioLoop = this.gameObject.AddComponent<AudioSource>();
		audioLoop.loop = true;


		moveCount = 2;

		move_source = new AudioSource[moveCount];
		for (int i = 0; i < moveCount; i++) {
			move_source [i] = this.gameObject.AddComponent<AudioSource> ();
		}
	}
	
	
	/// <summary>
	/// Reads element 1 of listMainBGM, so the list needs at least two entries, and loads the prefab
	/// from the Resources path in element 0. For "Sound/BGM/Main", IndexOf gives 5 and bgmName
	/// becomes "BGM/Main"; a name without "/" gives -1 and the whole string.
	/// </summary>
	IEnumerator LoadBGM()
	{
		int index = UnityEngine.Random.Range (0, listMainBGM.Count);

		bool isLoop = true;
		index = 1;
		string bgmFullName = listMainBGM [index];
		
		int parserIndex = bgmFullName.IndexOf("/");
		string bgmName = bgmFullName.Substring(parserIndex+1, bgmFullName.Length-(parserIndex+1));
		
		GameObject mainBGMGO = null;
		
		if (mainBGMGO == null) {
			GameObject mainBGMObj = (GameObject)Resources.Load (listMainBGM [0] , typeof(GameObject));
			mainBGMGO = (GameObject)GameObject.Instantiate (mainBGMObj, Vector3.zero, Quaternion.identity);
		}
		
		mainBGM = mainBGMGO.GetComponent<SoundController>();
		mainBGM.PlayFadeIn ();
		
		mainBGM.loop = isLoop;
		yield return null;
		
	}

	
	//음악이름으로 로드.

	IEnumerator LoadBGMName(string _name)
	{
		// 원래 있는건 Fade Out.
		if (mainBGM != null) {
			// The old controller is only faded; this reference is then replaced by the new one.
			mainBGM.PlayFadeOut ();
		}
		GameObject mainBGMGO = null;
		if (mainBGMGO == null) {
			// Tries the "bgm" bundle first and falls back to the Resources folder
			// Sound/BGM/<name>.
			GameObject mainBGMObj = ObjectLoader.Instance.Load ("bgm", _name) as GameObject;
			if (null == mainBGMObj) {
				mainBGMObj = (GameObject)Resources.Load (string.Format("Sound/BGM/{0}", _name), typeof(GameObject));
			}
			mainBGMGO = (GameObject)GameObject.Instantiate (mainBGMObj, Vector3.zero, Quaternion.identity);
		}

		mainBGM = mainBGMGO.GetComponent<SoundController>();
		mainBGM.PlayFadeIn ();		
		mainBGM.loop = true;
		yield return null;
		
	}



	//배경음 OFF
	public void MainBGMOff()
	{
		if (mainBGM == null)
			return;
		
		mainBGM.Stop ();
		
		// Destroying the prefab instance and clearing mainBGM lets MainBGMOn load a fresh one.
		Destroy (mainBGM.gameObject);
		mainBGM = null;
	}
	//배경음 ON
	public void MainBGMOn()
	{
		// A missing "BGM" key counts as off here (default 0), while BGMOn_Name treats a missing
		// key as on (default 1).
		if (PlayerPrefs.GetInt ("BGM", 0) < 1 ) {
			return;
		}
		// Skips loading so a second music instance does not stack on the one already playing.
		if (mainBGM != null && mainBGM.isPlaying ()) {
			return;
		}

		StartCoroutine(LoadBGM());
	}

	//배경음 ON
	public void BGMOn_Name(string _name)
	{
		if (PlayerPrefs.GetInt ("BGM", 1) < 1 ) {
			return;
		}
		StartCoroutine(LoadBGMName(_name));
	}


	//타이머 SFX
	public void PlayEffectTimer_On(string _id)
	{
		if (PlayerPrefs.GetInt ("SFX", 0) < 1 ) {
			return;
		}
		if (effect_timer_source == null) {
			return;
		}
		DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == _id);
		
		effect_timer_source.clip = ObjectLoader.Instance.Load ("sfx", GetData.filename1) as AudioClip;
		// The timer source loops, so this clip repeats until PlayEffectTimer_Off.
		effect_timer_source.Play();
	}
	public void PlayEffectTimer_Off()
	{
		if (effect_timer_source == null) {
			return;
		}
		effect_timer_source.Stop();
	}

	public void PlayEffectAmbient(string _id)
	{
		if (PlayerPrefs.GetInt ("SFX", 0) < 1 ) {
			return;
		}
		if (string.IsNullOrEmpty(_id)) {
			return;
		}
		DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == _id);

		if( null == GetData)
		{
			return;
		}
		
		Object OB = ObjectLoader.Instance.Load ("sfx", GetData.filename1);
		if (null == OB || null == GetData) {
			return;
		}

		effect_ambient_source.clip =  OB as AudioClip;
		effect_ambient_source.Play();
	}
	public void PlayEffectAmbient_Off()
	{
		effect_ambient_source.Stop();
	}

	/// <summary>
	/// Stops the effect pool and the timed loop only; the timer, ambient and move sources keep
	/// playing.
	/// </summary>
	public void SFXClear()
	{
		for (int i = 0; i < effectCount; i++) {
			effect_source[i].Stop();
		}
		audioLoop.Stop();
	}
	// Base Sound..
	public void SetBaseSoundEffect()
	{
		// The mute flag is read once here, so a later change to "SFX" reaches the move and dice
		// methods only after this runs again.
		isMute = false;

		if (PlayerPrefs.GetInt ("SFX", 1) < 1) {
			isMute = true;
		}


		AudioClip audioClip = null; 
		

		clip_rolldice = null;
		lsDiceNum = new AudioClip[12];


		//이동
		DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == "EF_15");
		audioClip  = ObjectLoader.Instance.Load ("sfx", GetData.filename1) as AudioClip;
		move_source [0].clip = audioClip;
		move_source [1].clip = audioClip;

		//주사위굴림
		GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == "EF_12");
		clip_rolldice  = ObjectLoader.Instance.Load ("sfx", GetData.filename1) as AudioClip;

		//주사위 번호

		string sound_id = string.Empty;
		// Numbers 1 to 12 map to consecutive ids and are stored at cnt-1, so PlayEffect_DiceNum(7)
		// plays lsDiceNum[6].
		for(int cnt=1; cnt<13;cnt++)
		{
			switch(cnt)
			{
			case 1 : sound_id = "EF_193"; break;
			case 2 : sound_id = "EF_194"; break;
			case 3 : sound_id = "EF_195"; break;
			case 4 : sound_id = "EF_196"; break;
			case 5 : sound_id = "EF_197"; break;
			case 6 : sound_id = "EF_198"; break;
			case 7 : sound_id = "EF_199"; break;
			case 8 : sound_id = "EF_200"; break;
			case 9 : sound_id = "EF_201"; break;
			case 10 : sound_id = "EF_202"; break;
			case 11 : sound_id = "EF_203"; break;
			case 12 : sound_id = "EF_204"; break;
			}

			GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == sound_id );
			lsDiceNum [cnt-1]  = ObjectLoader.Instance.Load ("sfx", GetData.filename1) as AudioClip;
		}
	}

	/// <summary>
	/// Alternates between the two move sources so a new step does not cut off the previous one: 0
	/// becomes 1 and plays source 1, then 2 resets to 0 and plays source 0.
	/// </summary>
	int step = 0;
	//이동
	public void PlayEffect_Move()
	{
		if( isMute)return;
		step ++;
		if (step > 1) {
			step = 0;
		}
		move_source [step].Play ();
	}

	public void PlayEffect_RollDice()
	{
		if( isMute)return;
		// PlayClipAtPoint creates a temporary source at the origin that removes itself when the
		// clip ends.
		AudioSource.PlayClipAtPoint (clip_rolldice, Vector3.zero);
	}

	public void PlayEffect_DiceNum(int _num)
	{
		if( isMute)return;
		if (_num < 1) {
			return;
		}
		if (_num > 12) {
			return;
		}

		AudioSource.PlayClipAtPoint (lsDiceNum [_num-1], Vector3.zero);
	}

	public void PlayEffect_ID_Rand(string _id, bool _clear = false)
	{
	}

	/// <summary>
	/// A cached id with _random false reuses its stored clip as is; an uncached id, or _random
	/// true, loads a file variant and overwrites the cache.
	/// </summary>
	public void PlayEffect_ID(string _id, bool _clear = false, bool _random = false)
	{
		
		if (PlayerPrefs.GetInt ("SFX", 1) < 1 ) {
			return;
		}
		if (string.IsNullOrEmpty(_id)) {
			return;
		}
		if (_clear) {
			for (int i = 0; i < effectCount; i++) {
				effect_source [i].Stop ();
			}
		}

		if (EffectClipDic.ContainsKey (_id)) {
			if(_random == false)
			{
			}
			else
			{
				DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == _id);
				
				if( null == GetData)
				{
					return;
				}

				string filePath = string.Empty;
				
				// Chooses a variant when the unused slots are "-". With both extra files present,
				// filename3 gets 1/3; filename2 gets 2/3 × 1/2 = 1/3; filename1 takes the
				// remaining 1/3.
				if (!GetData.filename3.Equals("-") && string.IsNullOrEmpty(filePath))
				{
					int ram = UnityEngine.Random.Range (0, 3);
					
					if (ram == 0) {
						filePath = GetData.filename3;
					}
				}
				
				if (!GetData.filename2.Equals("-") && string.IsNullOrEmpty(filePath))
				{
					int ram = UnityEngine.Random.Range (0, 2);
					
					if (ram == 0) {
						filePath = GetData.filename2;
					}
				}
				
				if (string.IsNullOrEmpty(filePath)) {
					filePath = GetData.filename1;
				}

				AudioClip audioClip = ObjectLoader.Instance.Load ("sfx", filePath) as AudioClip;
				
				// A failed load leaves any previously cached clip in place.
				if (audioClip != null) 
				{
					
					if(EffectClipDic.ContainsKey(_id))
					{
						EffectClipDic[_id] = audioClip;
					}
					else
					{
						EffectClipDic.Add(_id, audioClip);
					}
				}
				
				
			}

		} else {
			DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == _id);
			
			if( null == GetData)
			{
				return;
			}

			string filePath = string.Empty;
			
			if (!GetData.filename3.Equals("-") && string.IsNullOrEmpty(filePath))
			{
				int ram = UnityEngine.Random.Range (0, 3);
				
				if (ram == 0) {
					filePath = GetData.filename3;
				}
			}
			
			if (!GetData.filename2.Equals("-") && string.IsNullOrEmpty(filePath))
			{
				int ram = UnityEngine.Random.Range (0, 2);
				
				if (ram == 0) {
					filePath = GetData.filename2;
				}
			}
			
			if (string.IsNullOrEmpty(filePath)) {
				filePath = GetData.filename1;
			}

			AudioClip audioClip = ObjectLoader.Instance.Load ("sfx", filePath) as AudioClip;
			
			if (audioClip != null) 
			{
				
				if(EffectClipDic.ContainsKey(_id))
				{
					EffectClipDic[_id] = audioClip;
				}
				else
				{
					EffectClipDic.Add(_id, audioClip);
				}
			}
			
		}

		if (!EffectClipDic.ContainsKey (_id)) {
			return;
		}
		
		int sourceNum = -1;
		float maxTime = 0;
		int maxNum = -1;
		
		// Takes the first idle source. If all eight are busy, it takes the one furthest into its
		// clip. For example, with times 0.2, 1.5 and 0.7, index 1 is restarted with the new clip.
		for (int i = 0; i < effectCount; i++) {
			if(!effect_source[i].isPlaying)
			{
				effect_source[i].clip = EffectClipDic[_id];
				sourceNum = i;
				break;
			}
			else
			{
				if(maxTime<effect_source[i].time)
				{
					maxTime = effect_source[i].time;
					maxNum = i;
				}
			}
		}
		
		if(sourceNum == -1)
		{
			effect_source[maxNum].clip = EffectClipDic[_id];
			effect_source[maxNum].Play();
		}
		else
		{
			// An idle source has just received the cached clip, so this plays it unless the cached
			// value is null.
			if(effect_source[sourceNum].clip != null)
			{
				effect_source[sourceNum].Play();
			}
		}
		
	}

	/// <summary>
	/// Loops the clip for _time seconds on audioLoop. When no clip is cached, or _random is set,
	/// the clip is loaded and cached first.
	/// </summary>
	public void PlayEffect_ID(string _id, float _time, bool _random = false)
	{
		
		// This overload treats a missing "SFX" key as off (default 0), unlike the overload above
		// (default 1).
		if (PlayerPrefs.GetInt ("SFX", 0) < 1 ) {
			return;
		}

		if (string.IsNullOrEmpty(_id)) {
			return;
		}


		AudioClip tmpClip = null;


		EffectClipDic.TryGetValue (_id, out tmpClip );

		if (tmpClip == null || _random == true ) {
			
			DLL_DataTables.Sound.SoundDataDesc GetData = ConfigData.theSoundTable.sound_list.Find (p => p.sound_id == _id);
			
			if( null == GetData)
			{
				return;
			}



			string filePath = string.Empty;
			
			// Same weighted choice among filename3, filename2 and filename1 as in the looping-free
			// overload.
			if (!GetData.filename3.Equals("-") && string.IsNullOrEmpty(filePath))
			{
				int ram = UnityEngine.Random.Range (0, 3);
				
				if (ram == 0) {
					filePath = GetData.filename3;
				}
			}
			
			if (!GetData.filename2.Equals("-") && string.IsNullOrEmpty(filePath))
			{
				int ram = UnityEngine.Random.Range (0, 2);
				
				if (ram == 0) {
					filePath = GetData.filename2;
				}
			}
			
			if (string.IsNullOrEmpty(filePath)) {
				filePath = GetData.filename1;
			}
			
			tmpClip  = ObjectLoader.Instance.Load ("sfx", filePath) as AudioClip;

			// The clip is cached even when the load returned null, so the next call sees null and
			// tries loading again.
			if (EffectClipDic.ContainsKey(_id))
			{
				EffectClipDic[_id] = tmpClip;
			}
			else
			{
				EffectClipDic.Add(_id, tmpClip);
			}
		}
		StartCoroutine(ProcessLoopAudio(tmpClip,_time));
	}


	/// <summary>
	/// Stopping first means a new call replaces whatever audioLoop was playing. The stop after
	/// _time seconds ends the loop, and Util.GetWaitForSeconds supplies the wait.
	/// </summary>
	IEnumerator ProcessLoopAudio(AudioClip _clip, float _time)
	{	
		audioLoop.Stop();
		
		audioLoop.clip = _clip;
		
		audioLoop.Play();
		
		yield return Util.GetWaitForSeconds(_time);
		audioLoop.Stop();
	}

	/// <summary>
	/// Returns the pool entry that is not currentSource, or the first entry when nothing is
	/// current, so fade-in and fade-out use different sources.
	/// </summary>
	private AudioSource GetBGMFadeInSource()
	{
		if(currentSource == null)
		{
			return BGMSourcePool[0];
		}
		
		foreach(AudioSource source in BGMSourcePool)
		{
			if(currentSource != source)
			{
				return source;
			}
		}
		
		return BGMSourcePool[0];
	}

	/// <summary>
	/// Returns currentSource only when it belongs to the pool, otherwise null.
	/// </summary>
	private AudioSource GetBGMFadeOutSource()
	{
		foreach(AudioSource source in BGMSourcePool)
		{
			if(currentSource == source)
			{
				return source;
			}
		}

		return null;
	}
	
	private AudioClip FindBGMClipInListByName(string name)
	{		
		foreach(AudioClip clip in BGMClipList)
		{
			if(clip.name == name)
			{
				return clip;
			}			
		}
		
		// Used when no clip name matches, including when BGMClipList is empty.
		return defaultBGMClip;
	}
}
