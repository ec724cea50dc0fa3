// Stand-in for Photon PUN classic and its server: the members the scripts call, plus the server's
// part (a room, joining clients, the master, the clock, RPCs kept on their target). Not Photon.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon {
    public class Hashtable : Dictionary<object, object> {
        public new object this[object key] {
            get { object value; TryGetValue( key, out value ); return value; }
            set { base[key] = value; }
        }
    }
}

namespace Photon {
    public class PunBehaviour : UnityEngine.MonoBehaviour {
        public virtual void OnPhotonPlayerConnected( PhotonPlayer newPlayer ) { }
    }
}

public class PhotonPlayer {
    public int ID;
    public string NickName;
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
    /// <summary>Stand-in: the RPCs this player's client received, as "Name(parameters)".</summary>
    public readonly List<string> receivedRpcs = new List<string>();

    public void SetCustomProperties( ExitGames.Client.Photon.Hashtable properties ) {
        foreach ( var pair in properties ) CustomProperties[pair.Key] = pair.Value;
    }
}

public class Room {
    public int MaxPlayers;
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties( ExitGames.Client.Photon.Hashtable properties ) {
        foreach ( var pair in properties ) CustomProperties[pair.Key] = pair.Value;
    }
}

public static class PhotonNetwork {
    static readonly List<PhotonPlayer> _players = new List<PhotonPlayer>();
    public static PhotonPlayer[] playerList { get { return _players.ToArray(); } }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; }
    public static PhotonPlayer masterClient { get; private set; }
    public static bool isMasterClient { get { return masterClient == player; } }
    /// <summary>The server clock in seconds; the stand-in's caller moves it.</summary>
    public static double time;

    /// <summary>Server part: a new room of maxPlayers places, joined by the local player as master.</summary>
    public static void CreateRoom( int maxPlayers, string nickName ) {
        _players.Clear();
        room = new Room { MaxPlayers = maxPlayers };
        player = masterClient = new PhotonPlayer { ID = 1, NickName = nickName };
        _players.Add( player );
    }

    /// <summary>Server part: another client joins the room; every live PunBehaviour is told.</summary>
    public static PhotonPlayer ConnectPlayer( string nickName ) {
        var newPlayer = new PhotonPlayer { ID = _players.Max( p => p.ID ) + 1, NickName = nickName };
        _players.Add( newPlayer );
        foreach ( var behaviour in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>() ) {
            behaviour.OnPhotonPlayerConnected( newPlayer );
        }
        return newPlayer;
    }

    public static void SetMasterClient( PhotonPlayer newMaster ) { masterClient = newMaster; }
}

public class PhotonView : UnityEngine.MonoBehaviour {
    public void RPC( string methodName, PhotonPlayer target, params object[] parameters ) {
        target.receivedRpcs.Add( methodName + "(" + string.Join( ", ", parameters ) + ")" );
    }
}
