/*
 * Holds the popup list read from a config asset; each entry pairs a name and a popup type with the
 * scene object bound to it at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public  class PopUpConfig
{
	private  List<PopUp> mPopUpList = new List<PopUp>();
	
	
	public  List<PopUp> PopUpList
	{
		get {return mPopUpList;}
		set {mPopUpList = value;}
	}

	public class PopUp
	{
		public  string PopUpName{get;set;}
		public PopUpManager.PopUpType PopUpType{get;set;}
		public GameObject GetPopUp()
		{
			return mPopUpGameObject;
		}
		
		public void SetPopUp(GameObject popup)
		{
			mPopUpGameObject = popup;
		}
		
		private GameObject mPopUpGameObject;
	}
}
