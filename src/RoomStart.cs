/*
 * Ends at its first allowed Update; on Stop it clears the room scores and stamps the network time
 * as the new start reference.
 */
using Photon;
using UnityEngine;

public class RoomStart : RoomStage {

    protected void Update() {
        if ( !_CanUpdate() ) {
            return;
        }

        _TryEnd();
    }

    public override void Stop() {
        base.Stop();
        RoomProperties.ResetScores( PhotonNetwork.room );
        RoomProperties.SetStartRef( PhotonNetwork.room, (long)PhotonNetwork.time );
    }
}
