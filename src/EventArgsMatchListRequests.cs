/*
 * Wraps the MatchRequest list from matchListRequests, holding the reply's list object itself, not
 * a copy.
 */
using System;
using System.Collections.Generic;

public class EventArgsMatchListRequests : EventArgs
{
    private List<MatchRequest> mRequests;

    public EventArgsMatchListRequests(List<MatchRequest> requests)
    {
        mRequests = requests;
    }

    public List<MatchRequest> Requests
    {
        get { return mRequests; }
    }
}
