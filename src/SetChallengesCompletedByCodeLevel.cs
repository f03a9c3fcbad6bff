/// <summary>
/// Each time it is enabled, fills this object's label with a dash if the player is not
/// authenticated. Otherwise it shows "earned/total", where earned counts stars for the inspector's
/// CodeLevel and total comes from GetTotalNumStarsInCodingStyle.
/// </summary>
public class SetChallengesCompletedByCodeLevel : CalletorBehaviour
{
    public CodingStyle CodeLevel;

    private UILabel mLabel;

    protected override void Awake()
    {
        base.Awake();

        mLabel = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        if (!AuthenticationManager.Get.IsAuthenticated()) 
        {
            mLabel.text = "-";
            return;
        }

        mLabel.text = string.Format("{0}/{1}", ChallengeManager.Get.GetTotalStarsEarnedByChallengeSet(CodeLevel),
                                               ChallengeManager.Get.GetTotalNumStarsInCodingStyle());
    }
}
