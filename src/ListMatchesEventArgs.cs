/*
 * Carries the display list that CalletorMatch raises after filtering and counting a match list.
 */
using System;
using System.Collections.Generic;

public class ListMatchesEventArgs : EventArgs {
  private List<MatchDisplayInfo> mMatches;

  public ListMatchesEventArgs(List<MatchDisplayInfo> matches) {
    mMatches = matches;
  }

  public List<MatchDisplayInfo> Matches {
    get { return mMatches; }
  }
}
