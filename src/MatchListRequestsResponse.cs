/*
 * Reply of matchListRequests. List starts empty, so a reply with no requests still gives handlers
 * a list unless deserialisation sets it to null.
 */
using System.Collections.Generic;

public class MatchListRequestsResponse : WebResponse
{
    private List<MatchRequest> mList = new List<MatchRequest>();

    public MatchListRequestsResponse()
        : base()
    {

    }
    
    public List<MatchRequest> List
    {
        get { return mList; }
        set { mList = value; }
    }
}
