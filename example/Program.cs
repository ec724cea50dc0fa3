// The engine's and the server's part of the room flow: builds each level's scene as its scene file
// would, runs frames while the server clock moves, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

    /// <summary>The level's screens: menu, lobby (inside the menu), final, results.</summary>
    public static GameObject[] screens;
    static string _shown = "";

    /// <summary>
    /// Registers one builder for levels 1 to 3 and fills a room of four with the local master and
    /// two clients; it then runs frames half a second apart until level 3 is active, so no frame
    /// runs in level 3.
    /// </summary>
    public static void Main() {
        foreach ( int level in new[] { 1, 2, 3 } ) {
            Engine.scenes[level] = BuildLevel;
        }
        // This is subscribed before the first load so level 1 is reported too; it fires after the
        // level's builder has run.
        SceneManager.sceneLoaded += ( scene, mode ) => {
            Console.WriteLine( "t=" + PhotonNetwork.time + " level " + scene.buildIndex + " loaded" );
            // As the framework's round would, it decides the winner before the results stage.
            bl_GameManager.WonTeam = scene.buildIndex == 1 ? Team.Delta : Team.Recon;
        };
        PhotonNetwork.CreateRoom( 4, "You" );
        PhotonNetwork.ConnectPlayer( "Ann" );
        PhotonNetwork.ConnectPlayer( "Bob" );
        SceneManager.LoadScene( 1 );
        while ( SceneManager.GetActiveScene().buildIndex != 3 ) {
            Engine.RunFrame();
            // Cid joins only once, while level 2 shows its lobby; after he joins the list holds
            // four players and the check fails.
            if ( SceneManager.GetActiveScene().buildIndex == 2 && _Visible( screens[1] ) && PhotonNetwork.playerList.Length == 3 ) {
                Console.WriteLine( "t=" + PhotonNetwork.time + " Cid joins" );
                PhotonNetwork.ConnectPlayer( "Cid" );
            }
            _Print();
            // Each pass moves the server clock forward half a second, which is what makes the
            // Timer countdowns run down.
            PhotonNetwork.time += 0.5;
        }
    }

    public static void BuildLevel() {
        // GameData and RoomsManager get the same list of levels 1 to 3; on a reload the kept
        // GameData destroys the new one in its Awake.
        var levels = new[] { 1, 2, 3 }.Select( i => new GameData.SceneConfigItem { type = (GameData.SceneTypes)i } ).ToList();
        new GameObject( "GameData" ).AddComponent<GameData>().sceneConfigItems = levels;
        Engine.Fill( new GameObject( "RoomsManager" ).AddComponent<RoomsManager>(), "sceneItems", levels );

        BuildScreens();
        var props = new GameObject( "SceneProps" ).AddComponent<SceneProps>();
        // Fill turns each Pair row into one list entry; read as MinMaxInt ranges, 0 to 80 and 80
        // to 100 meet without overlapping.
        Engine.Fill( props, "pairsTypesProps", new[] { Pair( 0, 80, "Barrel", "Crate" ), Pair( 80, 100, "Statue" ) } );

        var room = new GameObject( "Room" );
        room.AddComponent<PhotonView>();
        var stages = new List<RoomStage> { _Stage<RoomLobby>( room, true ), _Stage<RoomStart>( room, false ),
            _Stage<SpawnPlayers>( room, false ), _Stage<RoomResults>( room, true ), _Stage<RoomRestart>( room, true ) };
        Engine.Fill( stages[4], "_restartDuration", 3 );
        // These handlers are added before RoomController.Start chains the stages, so on each end
        // the screen is printed before the next stage launches.
        stages.ForEach( stage => stage.ended += _ => _Print() );
        Engine.Fill( room.AddComponent<RoomController>(), "_stages", stages );
    }

    public static GameObject[] BuildScreens() {
        var ui = new GameObject( "UI" ).AddComponent<GameUI>();
        screens = new[] { "menu", "lobby", "final", "results" }.Select( name => _Screen( ui, name ) ).ToArray();
        // Lobby is a child of menu, so it only counts as visible while menu is active too.
        screens[1].transform.SetParent( screens[0].transform );
        Engine.Fill( ui, "_finalText", screens[2].AddComponent<Text>() );
        return screens;
    }

    static GameObject _Screen( GameUI ui, string name ) {
        var screen = new GameObject( name );
        // Every screen starts hidden, so nothing prints until something shows one.
        screen.SetActive( false );
        // This fills the field named after the screen, so lobby goes into _lobby.
        Engine.Fill( ui, "_" + name, screen );
        return screen;
    }

    public static object[] Pair( int min, int max, params string[] names ) {
        return new object[] { (GameData.PropRarityTypes)0, new MinMaxInt { min = min, max = max },
            names.Select( name => new GameObject( name ).AddComponent<Prop>() ).ToList() };
    }

    static T _Stage<T>( GameObject room, bool timed ) where T : RoomStage, new() {
        var go = new GameObject( typeof( T ).Name );
        go.transform.SetParent( room.transform );
        var stage = go.AddComponent<T>();
        if ( timed ) {
            Engine.Fill( stage, "_timer", go.AddComponent<Timer>() );
        }
        return stage;
    }

    static bool _Visible( GameObject screen ) {
        // This walks up the parents, and the screen is visible only if it and each ancestor are
        // active; lobby active under an inactive menu gives false.
        return screen.activeSelf && ( screen.transform.parent == null || _Visible( screen.transform.parent.gameObject ) );
    }

    static void _Print() {
        foreach ( var player in PhotonNetwork.playerList.Where( p => p.receivedRpcs.Any() ) ) {
            Console.WriteLine( "    " + player.NickName + ": " + PlayerProperties.GetPlayerTeam( player ) + ", " + string.Join( " ", player.receivedRpcs ) );
            player.receivedRpcs.Clear();
        }
        string shown = string.Join( ", ", screens.Where( _Visible ).Select( s => s.name ) );
        if ( _Visible( screens[2] ) ) {
            shown += " \"" + screens[2].GetComponent<Text>().text + "\"";
        }
        // This prints only when the visible set or the final text has changed since the last
        // print; an empty set prints as (nothing).
        if ( shown != _shown ) {
            Console.WriteLine( "t=" + PhotonNetwork.time + " screen: " + ( ( _shown = shown ) == "" ? "(nothing)" : shown ) );
        }
    }
}
