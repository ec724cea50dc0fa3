/*
 * Runs room stages in a simulated world and checks when each one ends and what it leaves behind.
 * Every test starts with World.New, then usually builds the screens, launches a stage and moves
 * time forward. The asserts cover the end time, which screens are shown, the room properties and
 * the crosshair. The lobby tests share a helper that sets the number of other players.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests {

    /// <summary>
    /// Builds the screens but discards them and returns the list that collects ended stages.
    /// </summary>
    static List<RoomStage> _Launch( int others ) {
        World.New( others: others );
        Program.BuildScreens();
        return World.Launch( World.Timed<RoomLobby>() );
    }

    [Fact]
    public void ShowsTheLobbyCountsPlayersAndEndsAfterItsTimeClosingTheMenu() {
        World.New( others: 1 );
        var screens = Program.BuildScreens();
        PlayerProperties.SetReady( PhotonNetwork.player, true );
        var lobby = World.Timed<RoomLobby>();
        var ended = World.Launch( lobby );
        Assert.True( screens[0].activeSelf && screens[1].activeSelf );
        // With one ready player and one other, the lobby ends at 10 and hides the first screen.
        World.EndsAt( 10, ended );
        Assert.Equal( new[] { 1, 1 }, new[] { lobby.playersConnected, lobby.playersWaiting } );
        Assert.False( screens[0].activeSelf );
    }

    [Fact]
    public void TooFewPlayersKeepItWaitingUntilAJoinPutsFiveSecondsBack() {
        var ended = _Launch( 0 );
        // With no other players the lobby is still waiting at 30, and the late join moves its end
        // to 35.
        World.At( 30 );
        PhotonNetwork.ConnectPlayer( "Late" );
        World.EndsAt( 35, ended );
    }

    [Fact]
    public void ARoomFullAtLaunchWaitsFiveSeconds() {
        // Three others fill the room at launch, so it ends at 5.
        World.EndsAt( 5, _Launch( 3 ) );
    }

    [Fact]
    public void OnlyTheJoinThatFillsTheRoomCutsTheWaitToFiveSeconds() {
        var ended = _Launch( 1 );
        World.At( 1 );
        // This join leaves the room short of full, so the wait is unchanged.
        PhotonNetwork.ConnectPlayer( "Third" );
        World.At( 2 );
        // This join fills the room at 2, so the end becomes 2 + 5 = 7.
        PhotonNetwork.ConnectPlayer( "Fourth" );
        World.EndsAt( 7, ended );
    }
}

public class StageTests {

    [Fact]
    public void StartEndsOnItsFirstFrameClearingScoresAndStoringANewStartRef() {
        World.New();
        var ended = World.Launch( World.Add<RoomStart>() );
        World.At( 3.5 );
        Assert.Single( ended );
        Assert.Equal( 3L, RoomProperties.GetStageStartRef( PhotonNetwork.room ) );
        // Two room properties equal 0, which are the cleared scores.
        Assert.Equal( 2, PhotonNetwork.room.CustomProperties.Values.Count( value => value.Equals( 0 ) ) );
    }

    [Fact]
    public void ResultsShowTheWinnerThenThePersonalResultsThenEnd() {
        World.New();
        var screens = Program.BuildScreens();
        bl_GameManager.WonTeam = Team.Recon;
        List<RoomStage> ended = null;
        Assert.Equal( 1, World.RoundEnds( () => ended = World.Launch( World.Timed<RoomResults>() ) ) );
        Assert.False( bl_UCrosshair.Instance.showing );
        Assert.Equal( "Recon wins.", screens[2].GetComponent<Text>().text );
        // Up to 5 only the winner screen shows, and by 5.5 the personal results have replaced it.
        World.At( 5 );
        Assert.False( screens[3].activeSelf );
        World.At( 5.5 );
        Assert.True( screens[3].activeSelf && !screens[2].activeSelf );
        World.EndsAt( 8, ended );
    }

    [Fact]
    public void ResultsDoNotEndBeforeThePersonalResults() {
        World.New();
        Program.BuildScreens();
        // With a personal results duration of 0, the stage is still running at 60.
        PhotonNetwork.room.SetCustomProperties( new Hashtable { { "personalResultDuration", 0 } } );
        var ended = World.Launch( World.Timed<RoomResults>() );
        World.At( 60 );
        Assert.Empty( ended );
    }

    [Fact]
    public void RestartShowsRestartingFlagsTheRoomAndEndsAfterItsDurationNotBefore() {
        World.New();
        var screens = Program.BuildScreens();
        var restart = World.Timed<RoomRestart>();
        Engine.Fill( restart, "_restartDuration", 3 );
        PhotonNetwork.time = 10;
        List<RoomStage> ended = null;
        Assert.Equal( 1, World.RoundEnds( () => ended = World.Launch( restart ) ) );
        Assert.Equal( "Restarting...", screens[2].GetComponent<Text>().text );
        Assert.False( bl_UCrosshair.Instance.showing );
        Assert.Equal( true, PhotonNetwork.room.CustomProperties["restarting"] );
        PhotonNetwork.time = 12;
        // The restart began at 10 and lasts 3, so TryEnd at 12 must not end it. It ends at 13.
        restart.TryEnd();
        World.EndsAt( 13, ended );
    }
}
