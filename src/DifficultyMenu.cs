/// <summary>
/// A Menu whose Initialise override is empty, so initialising it does no setup.
/// </summary>
public class DifficultyMenu : Menu
{
    public override void Initialise()
    {
    }
}
