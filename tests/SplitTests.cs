/*
 * Checks the team split stage: the first round splits by the ratio and sends each side its RPC,
 * later rounds keep the sides, a non-master assigns nothing, and props come only from ranges that
 * cover the roll.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SplitTests {

    static SpawnPlayers _Split( float ratio ) {
        // The one prop pair, covering 0 to 100, holds only Barrel, so Barrel is the only name a
        // Delta player can be sent.
        World.Add<GameData>().teamRatio = ratio;
        Engine.Fill( World.Add<SceneProps>(), "pairsTypesProps", new[] { Program.Pair( 0, 100, "Barrel" ) } );
        var split = World.Add<SpawnPlayers>();
        // The stage sits under a Room object with a PhotonView, as it does in the room scene.
        split.transform.SetParent( World.Add<PhotonView>( "Room" ).transform );
        return split;
    }

    [Fact]
    public void FirstRoundSplitsByTheRatioAndSendsDeltaAPropName() {
        World.New( others: 2 );
        var ended = World.Launch( _Split( 0.5f ) );
        World.At( 0 );
        Assert.Single( ended );
        var delta = Assert.Single( PhotonNetwork.playerList, p => PlayerProperties.GetPlayerTeam( p ) == Team.Delta );
        Assert.Equal( "JoinDelta(Barrel)", delta.receivedRpcs.Single() );
        Assert.All( PhotonNetwork.playerList.Where( p => p != delta ),
            p => Assert.Equal( "Recon JoinRecon()", PlayerProperties.GetPlayerTeam( p ) + " " + p.receivedRpcs.Single() ) );
    }

    [Fact]
    public void LaterRoundsKeepTheSidesAndPlaceANewcomer() {
        World.New( others: 3 );
        var players = PhotonNetwork.playerList;
        RoomProperties.SetRoundNumber( PhotonNetwork.room, 2 );
        PlayerProperties.SetPlayerTeam( players[0], Team.Delta );
        PlayerProperties.SetPlayerTeam( players[1], Team.Delta );
        PlayerProperties.SetPlayerTeam( players[2], Team.Recon );
        World.Launch( _Split( 1f ) );
        World.At( 0 );
        // The three kept sides stay as they were, and the newcomer in the fourth slot must join
        // Recon.
        Assert.Equal( new[] { Team.Delta, Team.Delta, Team.Recon, Team.Recon }, players.Select( PlayerProperties.GetPlayerTeam ) );
    }

    [Fact]
    public void ANonMasterAssignsNothing() {
        World.New( others: 1 );
        // With the master moved to the second player, the stage must still end once, but no player
        // gets a team.
        PhotonNetwork.SetMasterClient( PhotonNetwork.playerList[1] );
        var ended = World.Launch( _Split( 1f ) );
        World.At( 0 );
        Assert.Single( ended );
        Assert.All( PhotonNetwork.playerList, p => Assert.Equal( Team.None, PlayerProperties.GetPlayerTeam( p ) ) );
    }

    [Fact]
    public void RandomPropComesFromThePairCoveringTheRollAndTheInstanceIsFoundAgainAfterALoad() {
        World.New();
        // As a MinMaxInt range, 0 to 0 covers no value, so Never must not be drawn in any of the
        // 20 tries.
        Engine.scenes[9] = () => Engine.Fill( World.Add<SceneProps>(), "pairsTypesProps",
            new[] { Program.Pair( 0, 0, "Never" ), Program.Pair( 0, 100, "Vase", "Lamp" ) } );
        SceneManager.LoadScene( 9 );
        var first = SceneProps.GetInstance();
        for ( int i = 0; i < 20; i++ ) {
            Assert.Contains( first.GetRandomProp().GetName(), new[] { "Vase", "Lamp" } );
        }
        SceneManager.LoadScene( 9 );
        Assert.True( SceneProps.GetInstance() );
        // The reload replaces the first SceneProps, and GetInstance must then find the new live
        // one.
        Assert.NotSame( first, SceneProps.GetInstance() );
    }
}
