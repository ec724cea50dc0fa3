using System;
using Photon;

/// <summary>
/// Base of the room stages: launched by the room controller, raises ended once when it finishes.
/// </summary>
public abstract class RoomStage : PunBehaviour {

    bool _running;

    public event Action<RoomStage> ended;

    public virtual void Launch() {
        _InitProperties();
        // Every timed stage counts from its own launch.
        if ( PhotonNetwork.isMasterClient ) {
            RoomProperties.SetStartRef( PhotonNetwork.room, (long)PhotonNetwork.time );
        }
        _running = true;
    }

    public virtual void Stop() {
    }

    protected bool _CanUpdate() {
        return _running;
    }

    protected void _TryEnd() {
        if ( !_running ) {
            return;
        }
        _running = false;
        Stop();
        if ( ended != null ) {
            ended( this );
        }
    }

    protected virtual void _InitProperties() {
    }
}
