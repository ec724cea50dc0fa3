using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Starts each test from an empty world, as the engine and the server would, and runs its frames.
/// </summary>
static class World {

    /// <summary>
    /// Starts the clock at 0 with the local player "You" as master and ID 1; others join as P0, P1…
    /// with IDs 2, 3…, so New(4, 2) leaves three players.
    /// </summary>
    public static void New( int places = 4, int others = 0 ) {
        Engine.Clear();
        PhotonNetwork.time = 0;
        PhotonNetwork.CreateRoom( places, "You" );
        for ( int i = 0; i < others; i++ ) {
            PhotonNetwork.ConnectPlayer( "P" + i );
        }
        bl_GameManager.WonTeam = Team.None;
        bl_UCrosshair.Instance.Show( true );
    }

    public static T Add<T>( string name = "Object" ) where T : Component, new() {
        return new GameObject( name ).AddComponent<T>();
    }

    public static T Timed<T>() where T : RoomStage, new() {
        var stage = Add<T>();
        Engine.Fill( stage, "_timer", stage.gameObject.AddComponent<Timer>() );
        return stage;
    }

    public static List<RoomStage> Launch( RoomStage stage ) {
        var ended = new List<RoomStage>();
        // Subscribing before Launch records an end raised during Launch itself.
        stage.ended += ended.Add;
        stage.Launch();
        return ended;
    }

    public static int RoundEnds( Action action ) {
        int count = 0;
        Action counter = () => count++;
        bl_EventHandler.roundEnded += counter;
        action();
        bl_EventHandler.roundEnded -= counter;
        return count;
    }

    public static void At( double time ) {
        PhotonNetwork.time = time;
        // Moves the clock first, so Timers read the new time during the frame.
        Engine.RunFrame();
    }

    /// <summary>Frames at time - 0.5 and at time: the stage ends on the second one.</summary>
    public static void EndsAt( double time, List<RoomStage> ended ) {
        // For EndsAt(30, ended), the frame at 29.5 must not end the stage; the frame at 30 must
        // end it exactly once.
        At( time - 0.5 );
        Assert.Empty( ended );
        At( time );
        Assert.Single( ended );
    }
}
