/*
 * A scene singleton that reads the PopupConfig resource, binds each entry to the scene object of
 * the same name, hides it, and then shows or hides popups by type. Buttons call the Notify
 * methods, which raise the matching events to any subscribers with EventArgs.Empty.
 */
using UnityEngine;

public class PopUpManager : CalletorBehaviour
{
#region Events
  /// <summary>
  /// One signature shared by all five events; the manager passes itself as the sender.
  /// </summary>
  public delegate void EventHandler(object sender, System.EventArgs e);

  public event EventHandler SendRetry;
  public event EventHandler SendCancel;
  public event EventHandler ChallengeFinishedReplay; 
  public event EventHandler ChallengeFinishedMenu; 
  public event EventHandler ChallengeFinishedNext; 

  private void OnChallengeFinishedReplay(System.EventArgs e)
  {
    if (ChallengeFinishedReplay != null)
      ChallengeFinishedReplay(this, e);
  }

  private void OnChallengeFinishedMenu(System.EventArgs e)
  {
    if (ChallengeFinishedMenu != null)
      ChallengeFinishedMenu(this, e);
  }

  private void OnChallengeFinishedNext(System.EventArgs e)
  {
    if (ChallengeFinishedNext != null)
      ChallengeFinishedNext(this, e);
  }

  private void OnSendRetry(System.EventArgs e)
  {
    if (SendRetry != null)
      SendRetry(this, e);
  }

  private void OnSendCancel(System.EventArgs e)
  {
    if (SendCancel != null)
      SendCancel(this, e);
  }
#endregion

  #region Enums
  public enum PopUpType
  {
    Loading,
    SendFailed,
    RetryCancel
  }
  #endregion
  
  #region Attributes
  private  PopUpConfig mPopUpConfig;
  private static PopUpManager mInstance;
  #endregion
  
  #region Properties
  public static  PopUpManager Get
  {
    get {return mInstance;}
  }
  #endregion
  
  #region Overrides
  protected override void Awake()
  {
    if (mInstance != null && mInstance != this)
    {
      Debug.Log("PopupManager - we were instantiating a second copy of PopupManager, so destroying this instance");
      // A second instance destroys its whole GameObject at once and returns, so the first stays
      // the one Get returns.
      GameObject.DestroyImmediate(gameObject, true);
      return;
    }
    
    mInstance = this;
    
    string popupConfigLocation = "PopupConfig";
    TextAsset popUpConfigTextAsset = (TextAsset) Resources.Load(popupConfigLocation, typeof(TextAsset));
    if (popUpConfigTextAsset == null)
    {
      // Without the resource this returns before base.Awake and leaves mPopUpConfig unset.
      return;
    }
    mPopUpConfig =  Serialization.DeserialiseFromTextAsset<PopUpConfig>(popUpConfigTextAsset);
    
    foreach (PopUpConfig.PopUp popUp in mPopUpConfig.PopUpList)
    {
      // GameObject.Find only finds active objects, so each popup has to be active in the scene
      // when Awake runs; it is hidden straight after.
      popUp.SetPopUp(GameObject.Find(popUp.PopUpName));
      HidePopUp(popUp.PopUpType);
    }
    base.Awake();
  }

  public void NotifyChallengeFinishedNextClicked()
  {
    OnChallengeFinishedNext(System.EventArgs.Empty);
  }

  public void NotifyChallengeFinishedReplayClicked()
  {
    OnChallengeFinishedReplay(System.EventArgs.Empty);
  }

  public void NotifyChallengeFinishedMenuClicked()
  {
    OnChallengeFinishedMenu(System.EventArgs.Empty);
  }
  
  public void NotifySendRetryClicked()
  {
    OnSendRetry(System.EventArgs.Empty);
  }
  
  public void NotifyCancelClicked()
  {
    OnSendCancel(System.EventArgs.Empty);
  }
  #endregion

  public void ShowPopUp(PopUpType popUpType)
  {
    ShowPopUp(popUpType, true);
  }

  public void ShowPopUp(PopUpType popUpType, string text)
  {
    // Shows first, then fetches the same entry's object to set its text, which needs a PopUpLabel
    // component on that object.
    ShowPopUp(popUpType, true);

    GameObject popUpGameObject = GetGameObjectByType(popUpType);
    PopUpLabel popupLabel = popUpGameObject.GetComponent<PopUpLabel>();
    popupLabel.SetPopUpLabel(text);
  }
  
  public void HidePopUp(PopUpType popUpType)
  {
    ShowPopUp(popUpType, false);
  }
  
  /// <summary>
  /// Only the first entry with this type is toggled; later duplicates are untouched, and an
  /// unlisted type changes nothing.
  /// </summary>
  private void ShowPopUp(PopUpType popUpType, bool show)
  {
    foreach (PopUpConfig.PopUp popUp in mPopUpConfig.PopUpList)
    {
      if (popUp.PopUpType == popUpType)
      {
        popUp.GetPopUp().SetActive(show);
        break;
      }
    }
  }
  
  /// <summary>
  /// Returns the first matching entry's object, or null if no entry has this type.
  /// </summary>
  private  GameObject GetGameObjectByType(PopUpType popUpType)
  {
    foreach (PopUpConfig.PopUp popUp in mPopUpConfig.PopUpList)
    {
      if (popUp.PopUpType == popUpType)
      {
        return popUp.GetPopUp();
      }
    }
    
    return null;
  }
}
