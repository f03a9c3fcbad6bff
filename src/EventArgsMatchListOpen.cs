/*
 * Wraps the open-match list from matchListOpen, holding the reply's list object by reference.
 */
using System;
using System.Collections.Generic;

public class EventArgsMatchListOpen : EventArgs
{
    private List<Match> mMatches;

    public EventArgsMatchListOpen(List<Match> matches)
    {
        mMatches = matches;
    }

    public List<Match> Matches
    {
        get { return mMatches; }
    }
}
