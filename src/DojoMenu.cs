public class DojoMenu : Menu
{
    public DojoMenu()
        : base()
    {
    }

    // Awake is called when the script instance is being loaded
    protected override void Awake()
    {
        base.Awake();
    }

    // Start is called just before any of the Update methods is called the first time
    public void Start()
    {
    }

    public override void Initialise()
    {
    }
}
