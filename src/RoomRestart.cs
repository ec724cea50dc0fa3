/*
 * Runs the restart stage. Launch shows the final screen with no winning team, hides the crosshair,
 * raises the round-end event and starts the shared stage timer for _restartDuration seconds.
 * Update ends the stage once that timer is over.
 */
using Photon;
using UnityEngine;

public class RoomRestart : RoomStage {

    //DEPENDENCES
    [Header("Dependencies"), SerializeField]
    Timer _timer = null;

    //SETTINGS
    [Header("Settings"), SerializeField]
    int _restartDuration = 0;

    GameUI UIReferences;

    protected void Update() {

        if ( !_CanUpdate() ) {
            return;
        }

        if ( _timer.isEnded ) {
            _TryEnd();
        }
    }

    public override void Launch() {
        base.Launch();
        _ShowFinal();
        bl_EventHandler.OnRoundEndEvent();
        _timer.Launch( RoomProperties.GetStageStartRef( PhotonNetwork.room ), _restartDuration );

        if ( PhotonNetwork.isMasterClient ) {
            // Only the master client writes the restarting flag to the room properties.
            RoomProperties.SetRestarting( PhotonNetwork.room, true );
        }
    }

    protected override void _InitProperties() {
        UIReferences = GameUI.Instance;
    }

    void _ShowFinal() {
        if ( UIReferences == null ) {
            UIReferences = GameUI.Instance;
        }
        UIReferences.SetFinalText( RoundStyle.Rounds, Team.None, true );
        bl_UCrosshair.Instance.Show( false );
    }

    /// <summary>
    /// Lets other code ask for an end, which still happens only after the timer has finished.
    /// </summary>
    internal void TryEnd() {
        if ( _timer.isEnded ) {
            _TryEnd();
        }
    }
}
