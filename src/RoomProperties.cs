/*
 * Typed getters and setters over the room's custom properties; each getter carries its own
 * default, so a room with nothing set still gives usable durations, a minimum player count and a
 * round number.
 */
using ExitGames.Client.Photon;

/// <summary>
/// Typed access to the room's shared properties; a key the room lacks reads as its default.
/// </summary>
public static class RoomProperties {

    const string k_startRef = "startRef";
    const string k_lobbyDuration = "lobbyDuration";
    const string k_minPlayers = "minPlayers";
    const string k_matchResultDuration = "matchResultDuration";
    const string k_personalResultDuration = "personalResultDuration";
    const string k_roundNumber = "roundNumber";
    const string k_restarting = "restarting";
    const string k_deltaScore = "deltaScore";
    const string k_reconScore = "reconScore";

    /// <summary>
    /// This is 0 until a stage has set it; RoomStage.Launch stores the master's clock truncated to
    /// whole seconds, so 12.5 becomes 12.
    /// </summary>
    public static long GetStageStartRef( Room room ) { return Read( room.CustomProperties, k_startRef, 0L ); }
    public static void SetStartRef( Room room, long startRef ) { _Write( room, k_startRef, startRef ); }
    public static float GetLobbyDuration( Room room ) { return Read( room.CustomProperties, k_lobbyDuration, 10f ); }
    public static int GetMinPlayers( Room room ) { return Read( room.CustomProperties, k_minPlayers, 2 ); }
    public static int GetMatchResultDuration( Room room ) { return Read( room.CustomProperties, k_matchResultDuration, 5 ); }
    public static int GetPersonalResultDuration( Room room ) { return Read( room.CustomProperties, k_personalResultDuration, 3 ); }
    /// <summary>
    /// The default is 1, so the first raise in RoomController stores 2.
    /// </summary>
    public static int GetRoundNumber( Room room ) { return Read( room.CustomProperties, k_roundNumber, 1 ); }
    public static void SetRoundNumber( Room room, int round ) { _Write( room, k_roundNumber, round ); }
    public static void SetRestarting( Room room, bool restarting ) { _Write( room, k_restarting, restarting ); }

    public static void ResetScores( Room room ) {
        room.SetCustomProperties( new Hashtable { { k_deltaScore, 0 }, { k_reconScore, 0 } } );
    }

    internal static T Read<T>( Hashtable properties, string key, T fallback ) {
        object value = properties[key];
        // The stored value must have exactly type T, and a missing or null value also gives
        // fallback; for example, a boxed int stored under lobbyDuration is not a float, so
        // GetLobbyDuration still returns 10.
        return value is T ? (T)value : fallback;
    }

    static void _Write( Room room, string key, object value ) {
        room.SetCustomProperties( new Hashtable { { key, value } } );
    }
}
