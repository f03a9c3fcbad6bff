/*
 * Reply of matchListOpen. List starts empty, so a reply with no matches still gives handlers a
 * list unless deserialisation sets it to null.
 */
using System.Collections.Generic;

public class MatchListOpenResponse : WebResponse
{
    private List<Match> mList = new List<Match>();

    public MatchListOpenResponse()
        : base()
    {

    }
    
    public List<Match> List
    {
        get { return mList; }
        set { mList = value; }
    }
}
