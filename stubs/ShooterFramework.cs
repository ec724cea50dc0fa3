// Stand-in for the shooter framework the game builds on: teams, round style, the round-end event,
// the crosshair and the winning team. Not the framework; it only lets the scripts run.
using System;

public enum Team { None, Delta, Recon }

public enum RoundStyle { Rounds }

public static class bl_EventHandler {
    public static event Action roundEnded;
    public static void OnRoundEndEvent() { if ( roundEnded != null ) roundEnded(); }
}

public class bl_UCrosshair {
    public static readonly bl_UCrosshair Instance = new bl_UCrosshair();
    public bool showing = true;
    public void Show( bool show ) { showing = show; }
}

public static class bl_GameManager {
    /// <summary>Team.None until the framework's round sets it.</summary>
    public static Team WonTeam = Team.None;
}
