/*
 * One leaderboard row. It holds labels for rank, score and the upper-cased user name, and an
 * avatar texture filled when the user's download event fires. A highlight sprite pulses its alpha
 * between 0 and 1 each frame unless the highlight type is Off. Rows used as padding are blanked
 * with HideAllSprites.
 */
using UnityEngine;

public class LeaderboardEntry : MonoBehaviour 
{
	private const string EMPTY_STRING = "-";

	public UILabel Position;
	public UILabel Score;
	public UILabel UserName;
    public UITexture Avatar;
	public UISprite Highlight;


	public enum HighlightType { Off = 0, Bronze, Silver, Gold, Player };
	private HighlightType mHighlight;

	private float PULSE_MIN = 0.0f;
	private float PULSE_MAX = 1.0f;
	private float PULSE_SPEED = 2.0f;
	private int   mPulseDirection = 1;
	/// <summary>
	/// Alpha change per second; Start sets it to 1 / PULSE_SPEED, so 0.5, and one sweep from 0 to 1
	/// takes 2 seconds.
	/// </summary>
	private float PULSE_TIME = 1.0f;
	private float mPulseAmount = 0.0f;

	private User mUser;
	

	void Start()
	{
		PULSE_TIME = 1.0f / PULSE_SPEED;
	}
	
	void UpdateHighlight()
	{
		if (Highlight == null)
		{
			return;
		}

		if (mHighlight == HighlightType.Off)
		{
			// When Off, the alpha is frozen at its last pulse value rather than reset to zero.
			Highlight.alpha = mPulseAmount;
			return;
		}
		
		mPulseAmount += mPulseDirection * PULSE_TIME * Time.deltaTime;

		// Clamped at either bound and reversed, so the alpha bounces: at 0.98 with a 0.1 second
		// frame it reaches 1.03, is set to 1 and then starts falling.
		if (mPulseAmount >= PULSE_MAX)
		{
			mPulseAmount = PULSE_MAX;
			mPulseDirection *= -1;
		}
		else if (mPulseAmount <= PULSE_MIN)
		{
			mPulseAmount = PULSE_MIN;
			mPulseDirection *= -1;
		}

		Highlight.alpha = mPulseAmount;
	}

	void Update()
	{
		UpdateHighlight();
	}
	
	public void SetPositionLabel(string position)
	{
		Position.text = position;

	}
	
	public void SetScoreLabel(string score)
	{
		Score.text = score;
	}

	public void LoadAvatar(string URL)
	{
	}

	public void SetHighlightType(HighlightType type)
	{
		mHighlight = type;
	}

	public void ClearPositionAndValue()
	{
		// Shows "-" in both the position and score columns.
		Position.text = EMPTY_STRING;
		Score.text = EMPTY_STRING;
	}
	
	public void GotUserPhoto(System.Object sender, AvatarEventArgs e)
	{
        Avatar.mainTexture = e.Avatar;
		// Unsubscribes so each SetUser call delivers one avatar callback.
		mUser.AvatarDownloaded -= GotUserPhoto;
	}
    public void SetUser(User newUser)
    {
        mUser = newUser;
        string userName = mUser.Username.ToUpper();
        UserName.text = userName;
        // Subscribes before requesting, so an avatar raised during GetAvatar still reaches this
        // row.
        mUser.AvatarDownloaded += GotUserPhoto;
        mUser.GetAvatar();
    }

    public void HideAllSprites()
    {
        // Blanks the row for use as padding: sprites and labels are disabled and textures are made
        // fully transparent.
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            sprite.enabled = false;
        }

        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.enabled = false;
        }

        UITexture[] avatars = GetComponentsInChildren<UITexture>();
        foreach (UITexture avatar in avatars)
        {
            avatar.alpha = 0.0f;
        }
    }
}
