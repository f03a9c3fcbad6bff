/*
 * Carries the identifier of the achievement whose report has finished, for the event's handlers.
 */
using System;

public class ReportAchievementFinishedEventArgs : EventArgs
{
    private string mIdentifier;

    public ReportAchievementFinishedEventArgs(string identifier)
    {
        mIdentifier = identifier;
    }

    public string Identifier
    {
        get { return mIdentifier; }
    }
}
