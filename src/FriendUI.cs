/*
 * Base class for friend rows. Awake finds the name label, avatar texture and login-type sprite
 * children by fixed names, and subclasses fill them in and keep the shown user in mUser.
 * ChangeLoginTypeSprite picks the sprite that matches the user's login type.
 */
using UnityEngine;

public class FriendUI : CalletorBehaviour
{

    protected UILabel mUserNameLabel;
    protected UITexture mAvatarTexture;
    protected UISprite mFriendTypeSprite;

    /// <summary>
    /// Subclasses assign this in their Initialise methods; the User property returns null until
    /// then.
    /// </summary>
    protected User mUser;

    protected readonly string mCalletorSpriteName = "IconCodeWalkerSmall";
    protected readonly string mFacebookSpriteName = "IconFacebook";
    protected readonly string mGameCenterSpriteName = "gamecenter_icon_TEMP";

    protected readonly string mUserNameGameObjectName = "UserNameLabel";
    protected readonly string mAvatarTextureGameObjectName = "Avatar";
    protected readonly string mFriendTypeGameObjectName = "FriendTypeSprite";


    public User User { get { return mUser; } }

    protected override void Awake()
    {
        base.Awake();

        // Each of these children must exist under its exact name; FindChild returns null for a
        // missing one, and GetComponent on it then throws.
        mUserNameLabel = base.gameObject.transform.FindChild(mUserNameGameObjectName).GetComponent<UILabel>();
        mAvatarTexture = base.gameObject.transform.FindChild(mAvatarTextureGameObjectName).GetComponent<UITexture>();
        mFriendTypeSprite = base.gameObject.transform.FindChild(mFriendTypeGameObjectName).GetComponent<UISprite>();
    }

    protected void ChangeLoginTypeSprite(LoginType loginType)
    {
        switch (loginType)
        {
            case LoginType.Facebook:
                mFriendTypeSprite.spriteName = mFacebookSpriteName;
                break;
            case LoginType.GameCenter:
                mFriendTypeSprite.spriteName = mGameCenterSpriteName;
                break;
            case LoginType.Calletor:
                mFriendTypeSprite.spriteName = mCalletorSpriteName;
                break;
            // Unknown login types get an empty sprite name instead of keeping the previous sprite.
            default:
                mFriendTypeSprite.spriteName = string.Empty;
                break;
        }
    }
}
