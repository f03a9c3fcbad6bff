/*
 * Fills the top bar's player and opponent name labels with localised templates and truncated
 * aliases, finding the labels by scene object name; in challenge mode the opponent label is
 * emptied.
 */
using UnityEngine;

public class TopBarLabels : CalletorBehaviour
{
  #region Attributes
  private const string mPlayerTextID = "TOP_BAR_PLAYER";
  private const string mOpponentTextID = "TOP_BAR_OPPONENT";

  private UILabel mPlayerName;
  private UILabel mOpponentName;
  private UILabel mTurns;
  private UILabel mBotSelected;
  #endregion

	protected override void Awake()
	{
		base.Awake();

    // GameObject.Find returns only active objects, so both labels have to exist and be active when
    // Awake runs.
    mPlayerName = GameObject.Find("PlayerName").GetComponent<UILabel>();
    // Also moves each label's parent to a fixed local x: -420 for the player and -200 for the
    // opponent.
    mPlayerName.gameObject.transform.parent.transform.localPosition = new Vector3(-420.0f, 0.0f, 0.0f);
    mOpponentName = GameObject.Find("OpponentName").GetComponent<UILabel>();
    mOpponentName.gameObject.transform.parent.transform.localPosition = new Vector3(-200.0f, 0.0f, 0.0f);
	}
  // Use this for initialization
  void Start()
  {
    if (DojoManager.Get.IsChallengeMode())
    {
      mPlayerName.text = string.Format(TextManager.Get.RequestText(mPlayerTextID), HakitsuManager.TruncateName(AuthenticationManager.Get.PlayerAlias));
      mOpponentName.text = string.Empty;
    }
    else
    {
      mPlayerName.text = string.Format(TextManager.Get.RequestText(mPlayerTextID), HakitsuManager.TruncateName(AuthenticationManager.Get.PlayerAlias));
      mOpponentName.text = string.Format(TextManager.Get.RequestText(mOpponentTextID), HakitsuManager.TruncateName(MatchManager.Get.OpponentAlias));
    }
  }

  // Update is called once per frame
  void Update()
  {
  }
}
