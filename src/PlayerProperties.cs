/*
 * Reads and writes a player's ready, team and playing flags as custom properties, reading through
 * RoomProperties.Read, so a value that is missing or of another type gives the default, such as
 * Team.None for the team.
 */
using ExitGames.Client.Photon;

/// <summary>
/// Typed access to a player's shared properties; a key the player lacks reads as its default.
/// </summary>
public static class PlayerProperties {

    const string k_ready = "ready";
    const string k_team = "team";
    const string k_playing = "playing";

    public static bool IsReady( PhotonPlayer player ) { return RoomProperties.Read( player.CustomProperties, k_ready, false ); }
    public static void SetReady( PhotonPlayer player, bool ready ) { _Write( player, k_ready, ready ); }
    public static Team GetPlayerTeam( PhotonPlayer player ) { return RoomProperties.Read( player.CustomProperties, k_team, Team.None ); }
    public static void SetPlayerTeam( PhotonPlayer player, Team team ) { _Write( player, k_team, team ); }
    public static void SetPlaying( PhotonPlayer player, bool playing ) { _Write( player, k_playing, playing ); }

    static void _Write( PhotonPlayer player, string key, object value ) {
        // Each call writes one key, so a write leaves the player's other properties as they are.
        player.SetCustomProperties( new Hashtable { { key, value } } );
    }
}
