/*
 * Shows end-of-match results in two phases on one timer. Launch shows the room results and starts
 * the timer for both durations added together. Update switches once to personal results when
 * m_currentTime drops below the personal duration. The stage ends only after that switch and the
 * timer's end.
 */
using UnityEngine;

public class RoomResults : RoomStage {

    //DEPENDENCES
    [Header("Dependencies"), SerializeField]
    Timer _timer = null;

    int _roomResultDuration;
    int _personalResultDuration;
    GameUI UIReferences;
    /// <summary>
    /// True while the room results phase is showing; cleared once and never set back.
    /// </summary>
    bool _isRoomResults = true;

    protected void Update() {
        if ( !_CanUpdate() ) {
            return;
        }

        // With a room duration of 10 and a personal duration of 5, the timer runs 15, and the
        // switch happens when m_currentTime falls under 5.
        if ( _timer.m_currentTime < _personalResultDuration && _isRoomResults ) {
            _isRoomResults = false;
            _ShowPersonalResults();
        }

        if ( _timer.isEnded && !_isRoomResults ) {
            _TryEnd();
        }
    }

    public override void Launch() {
        base.Launch();
        _ShowRoomResults();
        bl_EventHandler.OnRoundEndEvent();
        _timer.Launch( RoomProperties.GetStageStartRef( PhotonNetwork.room ), ( _roomResultDuration + _personalResultDuration ) );
    }

    protected override void _InitProperties() {
        UIReferences = GameUI.Instance;
        var room = PhotonNetwork.room;
        _roomResultDuration = RoomProperties.GetMatchResultDuration( room );
        _personalResultDuration = RoomProperties.GetPersonalResultDuration( room );
    }

    void _ShowRoomResults() {
        if ( UIReferences == null ) {
            UIReferences = GameUI.Instance;
        }
        UIReferences.SetFinalText( RoundStyle.Rounds, bl_GameManager.WonTeam, false );
        bl_UCrosshair.Instance.Show( false );
    }

    void _ShowPersonalResults() {
        if ( UIReferences == null ) {
            UIReferences = GameUI.Instance;
        }
        UIReferences.ShowResults();
    }
}
