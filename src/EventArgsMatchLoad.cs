/*
 * Carries the Match taken from a matchLoad reply to handlers.
 */
using System;

public class EventArgsMatchLoad : EventArgs
{
    private Match mMatch;

    public EventArgsMatchLoad(Match match)
    {
        mMatch = match;
    }

    public Match Match
    {
        get { return mMatch; }
    }
}
