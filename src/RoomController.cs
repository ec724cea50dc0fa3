/*
 * Runs its stages as a chain: each stage's end launches the next, and the last one's end advances
 * the round and loads the next level; Start needs at least one stage in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Room scene's start: runs the stages in order, then loads the next level.
/// </summary>
public class RoomController : MonoBehaviour {

    //DEPENDENCIES
    [Header("Dependencies"), SerializeField]
    List<RoomStage> _stages = null;

    void Start() {
        PlayerProperties.SetReady( PhotonNetwork.player, true );
        for ( int i = 0; i < _stages.Count - 1; i++ ) {
            // A fresh local on each pass keeps each handler on its own successor rather than on
            // the loop variable's final value.
            RoomStage next = _stages[i + 1];
            _stages[i].ended += stage => next.Launch();
        }
        _stages[_stages.Count - 1].ended += stage => _LoadNextLevel();
        _stages[0].Launch();
    }

    void _LoadNextLevel() {
        // Only the master raises the shared round number, so it grows by one per level change.
        if ( PhotonNetwork.isMasterClient ) {
            RoomProperties.SetRoundNumber( PhotonNetwork.room, RoomProperties.GetRoundNumber( PhotonNetwork.room ) + 1 );
        }
        SceneManager.LoadScene( (int)RoomsManager.Instance.GetNextLevel().type );
    }
}
