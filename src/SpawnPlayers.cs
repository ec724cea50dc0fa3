/*
 * Assigns players to the Delta and Recon teams at round start and tells each one by RPC. Only the
 * master client assigns, and only once, then the stage ends. On the first round all players are
 * shuffled and placed one by one to approach Ratio, the Delta-to-Recon size ratio. In later rounds
 * players keep their team and newcomers are placed; if the ratio is still off, surplus players are
 * pulled out at random and placed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnPlayers : RoomStage {

    bool _spawned;

    //SETTINGS
    [Header("Settings")]
    public float Ratio = 1f;

    protected void Update() {

        if ( !_CanUpdate() ) {
            return;
        }

        // _spawned limits assignment to one pass; non-master clients skip it but still try to end
        // the stage.
        if ( !_spawned && PhotonNetwork.isMasterClient ) {
            _AssignTeams();
            _spawned = true;
        }
        _TryEnd();
    }

    void _AssignTeams() {
        List<PhotonPlayer> playersNotAssigned = PhotonNetwork.playerList.ToList();
        playersNotAssigned.Shuffle();
        List<PhotonPlayer> reconList = new List<PhotonPlayer>();
        List<PhotonPlayer> deltaList = new List<PhotonPlayer>();
        float ratio = Ratio;
        // Places one player. If Delta is above the ratio, the player goes to Recon; if below, to
        // Delta. On a tie, the player goes to Recon when the ratio is under 1, else to Delta. With
        // Recon empty, the division gives NaN or infinity. With ratio 1, the first player hits the
        // NaN tie case and goes to Delta, the second sees infinity and goes to Recon, and the
        // third sees 1 and goes to Delta.
        Action<List<PhotonPlayer>, List<PhotonPlayer>, float, PhotonPlayer> _AddToTeam =
          ( deltaTeam, reconTeam, teamRatio, pl ) => {
              if ( deltaTeam.Count / (float)( reconTeam.Count ) > teamRatio ) {
                  reconTeam.Add( pl );
              } else if ( deltaTeam.Count / (float)( reconTeam.Count ) < teamRatio ) {
                  deltaTeam.Add( pl );
              } else {
                  if ( teamRatio < 1 ) {
                      reconTeam.Add( pl );
                  } else {
                      deltaTeam.Add( pl );
                  }
              }
          };
        if ( RoomProperties.GetRoundNumber( PhotonNetwork.room ) > 1 ) {

            // Players who already have a Delta or Recon team keep it; everyone else counts as new.
            var playersAssigned = playersNotAssigned.Where( x => PlayerProperties.GetPlayerTeam( x ) == Team.Delta 
                                                                 || PlayerProperties.GetPlayerTeam( x ) == Team.Recon );
            var newPlayers = playersNotAssigned.Except( playersAssigned ).ToList();

            foreach ( var playerA in playersAssigned ) {
                var team = PlayerProperties.GetPlayerTeam( playerA );
                if ( team == Team.Recon ) {
                    reconList.Add( playerA );
                } else if ( team == Team.Delta ) {
                    deltaList.Add( playerA );
                }
            }
                        
            // Calls pass deltaList first, so deltaList is the side measured against the ratio.
            foreach ( var player in newPlayers ) {
                _AddToTeam( deltaList, reconList, ratio, player );
            }
            
            // Force the team
            if ( deltaList.Count / (float)reconList.Count != ratio ) {
                // The targets split the whole room by the ratio: with 5 players and ratio 1, both
                // are floor(5 / 2) = 2. For example, Delta 4 and Recon 1 move 2 Delta players out,
                // who are then placed as Recon and Delta, ending at 3 and 2.
                var deltaTargetCount = Mathf.FloorToInt( playersNotAssigned.Count / ( 1f / ratio + 1f ) );
                var reconTargetCount = Mathf.FloorToInt( playersNotAssigned.Count / ( ratio + 1f ) );

                newPlayers.Clear();
                while ( deltaList.Count > deltaTargetCount ) {
                    int index = UnityEngine.Random.Range( 0, deltaList.Count );
                    var p = deltaList[index];
                    deltaList.RemoveAt( index );
                    newPlayers.Add( p );
                }

                while ( reconList.Count > reconTargetCount ) {
                    int index = UnityEngine.Random.Range( 0, reconList.Count );
                    var p = reconList[index];
                    reconList.RemoveAt( index );
                    newPlayers.Add( p );
                }

                newPlayers.Shuffle();

                foreach ( var player in newPlayers ) {
                    _AddToTeam( deltaList, reconList, ratio, player );
                }
            }
        } else {
            foreach ( var player in playersNotAssigned ) {
                _AddToTeam( deltaList, reconList, ratio, player );
            }
        }


        SceneProps sceneProps = SceneProps.GetInstance();
        // Players in deltaList are marked as Team.Delta and each gets a random prop name sent
        // through the JoinDelta RPC.
        foreach ( PhotonPlayer pl in deltaList ) {
            string propName = sceneProps.GetRandomProp().GetName();
            PlayerProperties.SetPlaying( pl, true );
            PlayerProperties.SetPlayerTeam( pl, Team.Delta );
            GetComponentInParent<PhotonView>().RPC("JoinDelta", pl, propName);
        }

        // Players in reconList are marked as Team.Recon.
        foreach ( PhotonPlayer pl in reconList ) {
            PlayerProperties.SetPlaying( pl, true );
            PlayerProperties.SetPlayerTeam( pl, Team.Recon );
            GetComponentInParent<PhotonView>().RPC("JoinRecon",pl);
        }
    }

    protected override void _InitProperties() {
        // Ratio comes from the global game config, replacing the Inspector value.
        Ratio = PropHunt.Globals.gameConfig.teamRatio;
    }
}
