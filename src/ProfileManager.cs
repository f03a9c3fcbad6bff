/// <summary>
/// The signed-in player's profile as the market's weaponry list reads it: the item held in each
/// weapon slot. An empty slot is null.
/// </summary>
public class ProfileManager
{
    public static ProfileManager Instance = new ProfileManager();

    public Profile Current = new Profile();

    public class Profile
    {
        public User CurrentUser = new User();
    }

    public class User
    {
        public Item Shoulders;
        public Item Hands;
        public Item Vehicles;
        public Item SlotA;
        public Item SlotB;
    }

    public class Item
    {
        public string Name;
    }
}
