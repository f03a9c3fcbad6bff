/*
 * Serializable match state: a MatchData plus two flags, rebuilt from bytes by first decoding a
 * string and then parsing that string.
 */
using System;

[Serializable]
public class GcMatchData {
	public GcMatchData(){}

	public bool MatchOnServer {
		get;
		set;
	}
	
	public bool HaveBothParticipants {
		get;
		set;
	}
	
	public MatchData MatchData {
		get;
		set;
	}
	
	public static GcMatchData TmpFromByteArray(byte[] array) {
		string s = Serialization.FromByteArray<string>(array);
		
		GcMatchData convertedFile = Serialization.FromString<GcMatchData>(s);
		return convertedFile;
	}
}
