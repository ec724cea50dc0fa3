using System;
using UnityEngine;

/// <summary>
/// Countdown on the server clock, so every client sees the same time left.
/// </summary>
public class Timer : MonoBehaviour {

    double _start;
    float _duration;
    bool _launched;

    public float m_currentTime {
        get { return _launched ? (float)Math.Max( 0, _start + _duration - PhotonNetwork.time ) : 0f; }
    }

    public bool isEnded {
        get { return _launched && m_currentTime <= 0f; }
    }

    public void Launch( long startRef, float duration ) {
        _start = startRef;
        _duration = duration;
        _launched = true;
    }

    public void SetDuration( float duration, bool fromNow ) {
        if ( fromNow ) {
            _start = PhotonNetwork.time;
        }
        _duration = duration;
    }
}
