/// <summary>
/// Friends screen menu. On Initialise it hides a help question mark and a help button, found by
/// name in the scene, and asks FriendsMenuManager to load friends and friend requests. Disabling it
/// shows both help objects again.
/// </summary>
public class FriendsMenu : Menu
{
    private UnityEngine.GameObject mQuestionMark;
    private UnityEngine.GameObject mHelpButton;
    private readonly string mQuestionMarkName = "QuestionMarkAnchorTopRight";
    private readonly string mHelpButtonName = "HelpButton";

    protected override void Awake()
    {
        base.Awake();

        mQuestionMark = UnityEngine.GameObject.Find(mQuestionMarkName);
        mHelpButton = UnityEngine.GameObject.Find(mHelpButtonName);
    }

    private void OnDisable()
    {
        mQuestionMark.SetActive(true);
        mHelpButton.SetActive(true);
    }

    public override void Initialise()
    {
        mQuestionMark.SetActive(false);
        mHelpButton.SetActive(false);

        FriendsMenuManager.Get.ListFriends();
        FriendsMenuManager.Get.ListFriendsRequests();
    }
}
