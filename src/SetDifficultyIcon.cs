/// <summary>
/// Sets this object's sprite to the icon for the challenge manager's current coding style each time
/// the object is enabled, reading the style fresh every time. NotSet shares the beginner icon with
/// CodeFinger. Any value not listed reaches the default case and leaves the sprite as it was. The
/// sprite is fetched in Awake, which runs before the first OnEnable, so SetIcon always has it.
/// </summary>
public class SetDifficultyIcon : CalletorBehaviour 
{
    private UISprite mSprite;

    //==========================================================================================
    // Unity Methods
    //==========================================================================================    
    protected override void Awake()
    {
        base.Awake();

        mSprite = GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        SetIcon();
    }

    //==========================================================================================
    // Methods
    //==========================================================================================    
    private void  SetIcon()
    {
        switch (ChallengeManager.Get.CodingStyle)
        {
            case CodingStyle.NotSet:
            case CodingStyle.CodeFinger:
                mSprite.spriteName = "IconBeginner";
                break;
            case CodingStyle.AutoCompleteBoost:
                mSprite.spriteName = "IconJuniorCoder";
                break;
            case CodingStyle.AutoComplete:
                mSprite.spriteName = "IconCoder";
                break;
            case CodingStyle.FreeCoding:
                mSprite.spriteName = "IconHacker";
                break;
            default:
                break;
        }
    }
}
