/*
 * Checks level rotation and the room flow: the next level follows the active one and wraps, one
 * RoomsManager survives loads, and a full run of the stages reaches level 2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RotationTests {

    [Fact]
    public void NextLevelFollowsTheActiveOneAndOneInstanceLivesAcrossLoads() {
        World.New();
        Engine.scenes[1] = Engine.scenes[2] = Program.BuildLevel;
        SceneManager.LoadScene( 1 );
        var rooms = RoomsManager.Instance;
        // Level 1 is active and the configured list is 1, 2, 3, so the next level is 2.
        Assert.Equal( 2, (int)rooms.GetNextLevel().type );
        SceneManager.LoadScene( 2 );
        // Loading level 2 runs BuildLevel again and builds a second RoomsManager, yet only the
        // first one may remain.
        Assert.Same( rooms, Assert.Single( Object.FindObjectsOfType<RoomsManager>() ) );
        var order = rooms.GetRandomOrderLevels( 2 );
        Assert.Equal( 2, order[0] );
        Assert.Equal( new[] { 1, 2, 3 }, order.OrderBy( level => level ) );
        Assert.Equal( order[1], (int)rooms.GetNextLevel().type );
    }

    [Fact]
    public void AnOrderFromBuildIdsWrapsFromTheLastAndKeepsUnknownIdsAsNull() {
        World.New();
        Engine.scenes[1] = Program.BuildLevel;
        SceneManager.LoadScene( 1 );
        RoomsManager.Instance.ScenesOrder = new List<int> { 3, 1 };
        // 1 is the last entry of the order 3, 1, so the next level wraps to 3; in the order 1, 7
        // the next is 7, which no configured level has, so the result is null.
        Assert.Equal( 3, (int)RoomsManager.Instance.GetNextLevel().type );
        RoomsManager.Instance.ScenesOrder = new List<int> { 1, 7 };
        Assert.Null( RoomsManager.Instance.GetNextLevel() );
    }
}

public class RoomFlowTests {

    [Fact]
    public void RunsEveryStageThenLoadsTheNextLevelWhereTheLobbyShowsAgain() {
        World.New( others: 1 );
        Engine.scenes[1] = Engine.scenes[2] = Program.BuildLevel;
        SceneManager.LoadScene( 1 );
        // The 60 second cap ends the loop even if level 1 never finishes.
        while ( SceneManager.GetActiveScene().buildIndex == 1 && PhotonNetwork.time < 60 ) {
            World.At( PhotonNetwork.time + 0.5 );
        }
        Assert.Equal( 2, SceneManager.GetActiveScene().buildIndex );
        Assert.Equal( 2, RoomProperties.GetRoundNumber( PhotonNetwork.room ) );
        Assert.All( PhotonNetwork.playerList, p => Assert.NotEqual( Team.None, PlayerProperties.GetPlayerTeam( p ) ) );
        World.At( PhotonNetwork.time + 0.5 );
        Assert.True( Program.screens[0].activeSelf && Program.screens[1].activeSelf );
    }
}
