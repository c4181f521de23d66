// Stand-in for the Nextpeer tournament plug-in: LaunchDashboard opens and closes the dashboard and
// starts a tournament with a random seed; data pushed to the other players comes back at once as
// the message of a second player, "Opponent"; reporting the score ends the tournament.
using System;
using UnityEngine;

public enum NPRankingDisplayAlignment { RANKING_DISPLAY_LEFT }
public enum NPNotificationPosition { NP_NOTIFICATION_POSITION_TOP }

public class NPGameSettings
{
	public NPRankingDisplayAlignment RankingDisplayAlignment;
	public NPNotificationPosition NotificationPosition;
}

public class NPTournamentStartDataContainer
{
	public uint TournamentRandomSeed;
}

public class NPTournamentCustomMessageContainer
{
	public string PlayerName;
	public byte[] Message;
}

public static class Nextpeer
{
	public static event Action DashboardWillAppear, DashboardDidAppear, DashboardWillDisappear, DashboardDidDisappear, DashboardDidReturnToGame, DidTournamentEnd;
	public static event Action<NPTournamentStartDataContainer> DidTournamentStartWithDetails;
	public static event Action<NPTournamentCustomMessageContainer> DidReceiveTournamentCustomMessage;
	static bool ready, inTournament;

	internal static void Reset()
	{
		DashboardWillAppear = DashboardDidAppear = DashboardWillDisappear = DashboardDidDisappear = DashboardDidReturnToGame = DidTournamentEnd = null;
		DidTournamentStartWithDetails = null; DidReceiveTournamentCustomMessage = null;
		ready = inTournament = false;
	}

	public static void Init(string gameKey, NPGameSettings settings) { ready = true; }
	public static bool IsCurrentlyInTournament() => inTournament;

	public static void LaunchDashboard()
	{
		if (!ready) return;
		PluginEvents.Raise(DashboardWillAppear);
		PluginEvents.Raise(DashboardDidAppear);
		inTournament = true;
		var details = new NPTournamentStartDataContainer { TournamentRandomSeed = (uint)UnityEngine.Random.Range(1, int.MaxValue) };
		Debug.Log("Nextpeer: tournament started, seed " + details.TournamentRandomSeed);
		PluginEvents.Raise(DidTournamentStartWithDetails, details);
		PluginEvents.Raise(DashboardWillDisappear);
		PluginEvents.Raise(DashboardDidDisappear);
	}

	public static void PushDataToOtherPlayers(byte[] data)
	{
		if (!inTournament || data == null) return;
		var msg = new NPTournamentCustomMessageContainer { PlayerName = "Opponent", Message = (byte[])data.Clone() };
		PluginEvents.Raise(DidReceiveTournamentCustomMessage, msg);
	}

	public static void ReportControlledTournamentOverWithScore(uint score)
	{
		if (!inTournament) return;
		inTournament = false;
		Debug.Log("Nextpeer: tournament over, score " + score);
		PluginEvents.Raise(DidTournamentEnd);
	}
}
