/// <summary>
/// Clicking a friend row opens the new-game menu against that row's user's CalletorId, but only
/// when the row holds a user.
/// </summary>
public class FriendItemUI : CalletorBehaviour
{
    public void OnClick()
    {
        User user = this.GetComponent<FriendUI>().User;

        if (user != null)
        {
            MenuManager.Get.EnterNewGameMenu(null, true, user.CalletorId);
        }
    }
}
