/// <summary>
/// Holds one ranked entry: the user, a score kept as text, and a position. ToString reads User
/// members, so it throws NullReferenceException while User is unset.
/// </summary>
public class LeaderboardResult
{
    public LeaderboardResult()
    {
    }

    public User User
    {
        get;
        set;
    }

    public string Score
    {
        get;
        set;
    }

    public int Position
    {
        get;
        set;
    }

    public override string ToString()
    {
        string s = "LeaderboardResult: Id: " + User.CalletorId + " UserName: " + User.Username + " Score: " + this.Score + " Photo: " + User.PhotoUrl;
        return s;
    }
}
