/*
 * Plain data classes for the match server's request and response bodies. Each has a parameterless
 * constructor and public properties. The constructors with arguments only copy their values into
 * the properties. NetworkManager parses the initialise, send-move and match-over responses from
 * reply text with Serialization.FromString. TestObject holds one property for each request and
 * response type.
 */
using System.Collections.Generic;

public class TestObject
{
	public TestObject () 
	{
	}

    public InitialiseMatchRequest InitialiseMatchRequest { get; set; }
    public InitialiseMatchResponse InitialiseMatchResponse { get; set; }
    public SendMoveRequest SendMoveRequest { get; set; }
    public SendMoveResponse SendMoveResponse { get; set; }
    public ListMatchesRequest ListMatchesRequest { get; set; }
    public ListMatchesResponse ListMatchesResponse { get; set; }
    public MatchOverRequest MatchOverRequest { get; set; }
    public MatchOverResponse MatchOverResponse { get; set; }
}

public class InitialiseMatchRequest
{
    public InitialiseMatchRequest() {}

    public InitialiseMatchRequest(string localPlayerId, string remotePlayerId, MatchData matchData)
    {
        LocalPlayerId = localPlayerId;
        RemotePlayerId = remotePlayerId;
        MatchData = matchData;
    }

    public string LocalPlayerId { get; set; }
    public string RemotePlayerId { get; set; }
    public MatchData MatchData { get; set; }
}

public class InitialiseMatchResponse
{
    public InitialiseMatchResponse() {}

    public string MatchId { get; set; }
}

public class SendMoveRequest
{
    public SendMoveRequest(){}

    public SendMoveRequest(string localPlayerId, string remotePlayerId, string matchId, MatchData data)
    {
        LocalPlayerId = localPlayerId;
        RemotePlayerId = remotePlayerId;
        MatchId = matchId;
        MatchData = data;
    }

    public string LocalPlayerId { get; set; }
    public string RemotePlayerId { get; set; }
    public string MatchId { get; set; }
    public MatchData MatchData { get; set; }
}

public class SendMoveResponse
{
    public SendMoveResponse() {}

    /// <summary>
    /// NetworkManager.SendMoveCallback treats only success as success; any other value raises the
    /// failure event.
    /// </summary>
    public enum Result
    {
        success,
        failure,
        archived,
        waiting
    }

    public string MatchId { get; set; }
    /// <summary>
    /// Despite its name, this holds a Result value rather than a bool.
    /// </summary>
    public Result Success { get; set; }
}

public class ListMatchesRequest
{
    public ListMatchesRequest() {}

    public ListMatchesRequest(string localPlayerId, string state)
    {
        LocalPlayerId = localPlayerId;
        State = state;
    }

    public string LocalPlayerId { get; set; }
    public string State { get; set; }
}

public class ListMatchesResponse
{
    public ListMatchesResponse() {}

    public List<MatchData> Matches
    {
        get { return mMatchData; }
        set { mMatchData = value; }
    }
    /// <summary>
    /// Starts as an empty list, so Matches is never null unless a caller sets it to null.
    /// </summary>
    private List<MatchData> mMatchData = new List<MatchData>();
}

public class MatchOverRequest
{
    public MatchOverRequest() {}

    public MatchOverRequest(string matchId, string localPlayerId)
    {
        MatchId = matchId;
        LocalPlayerId = localPlayerId;
    }

    public string MatchId { get; set; }
    public string LocalPlayerId { get; set; }
}

public class MatchOverResponse
{
    public MatchOverResponse() {}

    public string MatchId { get; set; }
}
