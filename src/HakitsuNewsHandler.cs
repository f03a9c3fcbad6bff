/*
 * Loads the news list from a text resource when it wakes and exposes it through a static instance.
 */
using System;
using UnityEngine;

public class HakitsuNewsHandler : CalletorBehaviour
{
	private static HakitsuNewsHandler mIns;

	private HakitsuNewsCollection mNewsCollection;

	public static HakitsuNewsHandler Get
	{
		get
		{
			return mIns;
		}
	}
	
	public String FileNews
	{
		get
		{
			SystemLanguage systemLanguage = Application.systemLanguage;
			// Only the English case is listed, and the fallback is the same path, so every
			// language reads the English news file.
			switch (systemLanguage)
			{
				case SystemLanguage.English:
					return "Text/News_en";
			}
			return "Text/News_en";
		}
	}

	public HakitsuNewsCollection NewsCollection
	{
		get
		{
			return mNewsCollection;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();

		// News is read before the duplicate check, so even an instance that is then destroyed
		// parses the file.
		ReadNews();
		
		if (mIns != null)
		{
			Debug.LogWarning("Multiple News Handlers Found");
			// Only this component is destroyed, not its GameObject.
			DestroyImmediate(this);
		}
		else
		{
			mIns = this;
		}
	}

	private void ReadNews()
	{
		// Starting from an empty collection means a missing resource leaves NewsCollection empty
		// rather than null.
		mNewsCollection = new HakitsuNewsCollection();

		TextAsset newsContent = ((TextAsset)Resources.Load(FileNews, typeof(TextAsset)));

		if(newsContent != null)
		{
			mNewsCollection = Serialization.DeserialiseFromTextAsset<HakitsuNewsCollection>(newsContent);
		}
	}
}
