/*
 * Runs the lobby stage of a room. Launch starts the shared stage timer and shows the lobby UI.
 * Each Update, once _CanUpdate allows it, recounts ready and not-ready players and ends the stage
 * when the timer has run out and enough players are present. When players join, the master client
 * moves the timer to k_waitPerPlayer seconds, so a nearly expired or full lobby still gives a
 * short wait. Durations and player limits come from room properties in _InitProperties.
 */
using System.Linq;
using Photon;
using UnityEngine;

public class RoomLobby : RoomStage {

    //DEPENDENCIES
    [Header("Dependencies"), SerializeField]
    Timer _timer = null;

    //SETTINGS
    [Header("Settings")]
    public float waitTime = 10f;
    public int minPlayers = 2;
    bool _runningTimer;
    int _playersReady;
    int _playersNotReady;
    /// <summary>
    /// Short wait in seconds, used when the room is full or a player joins near the end.
    /// </summary>
    const float k_waitPerPlayer = 5f;
    //GET METHODS
    public int playersConnected { get { return _playersReady; } }
    public int playersWaiting { get { return _playersNotReady; } }
    GameUI UIReferences;
    int _maxPlayers = 10;

    protected void Update() {
        if ( !_CanUpdate() ) {
            return;
        }

        // Both counts are rebuilt from the whole player list every frame, so they follow the
        // current room.
        _playersReady = PhotonNetwork.playerList.Where( PlayerProperties.IsReady ).Count();
        _playersNotReady = PhotonNetwork.playerList.Where( x => !PlayerProperties.IsReady( x ) ).Count();
        if ( _ShouldEndLobby() ) {
            _TryEnd();
        }
    }

    public override void Launch() {
        base.Launch();
        float wait = waitTime;
        // A room already at capacity skips the configured wait: with _maxPlayers 10 and 10
        // players, the timer runs 5 seconds instead of waitTime.
        if ( PhotonNetwork.playerList.Length == _maxPlayers ) {
            wait = k_waitPerPlayer;
        }
        // The timer starts from the room's shared stage start reference, so every client counts
        // from the same moment.
        _timer.Launch( RoomProperties.GetStageStartRef( PhotonNetwork.room ), wait );

        if ( UIReferences == null ) {
            UIReferences = GameUI.Instance;
        }

        UIReferences.ShowLobby();
    }

    public override void Stop() {
        if ( UIReferences == null ) {
            UIReferences = GameUI.Instance;
        }
        UIReferences.ShowMenu( false );
    }

    bool _ShouldStartTimer() {
        return true;
    }

    bool _ShouldEndLobby() {
        // The lobby ends only when the timer is over and at least minPlayers are present; with
        // minPlayers 2 and one player, it keeps waiting after the timer ends.
        return _timer.isEnded && !( PhotonNetwork.playerList.Length < minPlayers );
    }

    protected override void _InitProperties() {
        UIReferences = GameUI.Instance;
        waitTime = RoomProperties.GetLobbyDuration( PhotonNetwork.room );
        minPlayers = RoomProperties.GetMinPlayers( PhotonNetwork.room );
        _maxPlayers = PhotonNetwork.room.MaxPlayers;
    }

    public override void OnPhotonPlayerConnected( PhotonPlayer newPlayer ) {

        if ( _CanUpdate() ) {
            if ( PhotonNetwork.isMasterClient ) {
                // Only the master adjusts the timer. With more than 5 seconds left, it shortens
                // the timer to 5 only if this join filled the room. With less than 5 left, it
                // raises the timer back to 5. Exactly 5 is left alone.
                if ( _timer.m_currentTime > k_waitPerPlayer ) {
                    if ( PhotonNetwork.playerList.Length == _maxPlayers ) {
                        _timer.SetDuration( k_waitPerPlayer, true );
                    }
                } else if ( _timer.m_currentTime < k_waitPerPlayer ) {
                    _timer.SetDuration( k_waitPerPlayer, true );
                }
            }
        }
    }
}
