/*
 * Plays chop shop sound effects: fixed clips chosen by ChopShopSoundIds from inspector fields, and
 * random bot voice lines chosen per code walker slot. Awake maps each sound id to its
 * IndexedAudio, loads four voice sets from Resources folders, adds a child AudioSource for voices,
 * and subscribes to the data-loading-complete event, which plays the LoadingDone clip. Fixed clips
 * play on this object's own AudioSource at their set volume.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class IndexedAudio
{
	public float Volume;
	public AudioClip Clip;
}

[RequireComponent(typeof(AudioSource))]
public class ChopShopSFXHandler : CalletorBehaviour
{ 
	
	public enum ChopShopSoundIds {LoadingDone = 0, Lift, CodeError, EquipeItem, };
	private const string cFolderPrefix = "Robot_Vox/Set_";
	
	
	
	public IndexedAudio LiftSound;
	public IndexedAudio EnterTheChopShop;
	public IndexedAudio LockedCLicked;
	public IndexedAudio SwitchItem;
	
	
	Dictionary<ChopShopSoundIds, IndexedAudio> mIndexedAudios;

	private AudioSource mDefaultSource;
	private AudioSource mBotSFXSource;
	
	
	private readonly int NoOfAudioSets = 4;
	private List<List<AudioClip>> VoiceSets;
	
	public static ChopShopSFXHandler mInstance;
	public static ChopShopSFXHandler Get
	{ 
		get { return mInstance;}
	}

	
	protected override void Awake()
	{ 
		base.Awake ();
		mInstance = this;
		
				
		this.AddIndexedClips();
		VoiceSets = new List<List<AudioClip>>(NoOfAudioSets);
		// Folder numbers start at 1 but the list index starts at 0, so the folder with suffix 1
		// ends up at index 0 and serves slot 0.
		for(int co = 1 ; co <= NoOfAudioSets ; co ++)
		{ 
			List<AudioClip> tmp = LoadAudioClipsFromResourceFolder(co);
			
			VoiceSets.Add(tmp);
		}
		GameObject tmpObj = new GameObject("BotSFXSource");
		tmpObj.transform.parent = this.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;
		mBotSFXSource = tmpObj.AddComponent<AudioSource>();
		
		
		
		GUIChopShopEventManager.Get.ChopShopDataLoadingComplete += HandleChopShopDataLoadingComplete;
		
	}
	
	
	public void OnDestroy()
	{ 
		GUIChopShopEventManager.Get.ChopShopDataLoadingComplete -= HandleChopShopDataLoadingComplete;
	}
	
	public void PlayBotVoiceSFX(CodeWalkerSlot slot)
	{ 
		// Slots outside 0 to 3 have no voice set and play nothing.
		if ((int)slot >= NoOfAudioSets || (int)slot < 0)
		{ 
			return;
		}
		
		List<AudioClip> voices = VoiceSets[(int)slot];
		
		int noOfSounds = VoiceSets[(int)slot].Count;
		// With int bounds the upper bound is excluded, so any clip in the set can be picked; an
		// empty set yields 0 and the index below throws.
		int randId = Random.Range(0, noOfSounds);		
		
		AudioClip clip = voices[randId];
		mBotSFXSource.PlayOneShot(clip);
	}
	
	public void PlayIndexedAudioClip(ChopShopSoundIds id)
	{ 
		 
		IndexedAudio audi = null;
		
		bool found = mIndexedAudios.TryGetValue(id, out audi);
		if (found)
		{ 
			audio.PlayOneShot(audi.Clip, audi.Volume);
		}
	}
	
	
	private List<AudioClip> LoadAudioClipsFromResourceFolder(int index)
	{
		List<AudioClip> tmp = new List<AudioClip>();
		string folderName = cFolderPrefix + index.ToString();
		
		Object[] loadedAssets = Resources.LoadAll(folderName);
		
		
		foreach (Object c in loadedAssets)
        {
			// Every asset in the folder is cast to AudioClip, so any other asset type there
			// throws.
			tmp.Add( (AudioClip) c);
		}
		
		return tmp;
	
	}
	
	private void AddIndexedClips()
	{ 
		mIndexedAudios = new Dictionary<ChopShopSoundIds, IndexedAudio>();
		
		mIndexedAudios.Add(ChopShopSoundIds.Lift, this.LiftSound );
		mIndexedAudios.Add(ChopShopSoundIds.LoadingDone, this.EnterTheChopShop);
		mIndexedAudios.Add(ChopShopSoundIds.CodeError, this.LockedCLicked);
		mIndexedAudios.Add(ChopShopSoundIds.EquipeItem, this.SwitchItem );
		
	
	}
	
	void HandleChopShopDataLoadingComplete (object sender, System.EventArgs e)
	{ 
		this.PlayIndexedAudioClip(ChopShopSoundIds.LoadingDone);
	}
	
}
