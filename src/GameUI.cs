/*
 * Turns the room scene's screen objects on and off and writes the final screen's text; each method
 * needs the serialized screen references set before it is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The room scene's screens: menu, lobby, final screen and results.
/// </summary>
public class GameUI : MonoBehaviour {

    public static GameUI Instance {
        get { return FindObjectOfType<GameUI>(); }
    }

    //DEPENDENCIES
    [Header("Screens"), SerializeField]
    GameObject _menu = null;
    [SerializeField]
    GameObject _lobby = null;
    [SerializeField]
    GameObject _final = null;
    [SerializeField]
    GameObject _results = null;
    [SerializeField]
    Text _finalText = null;

    public void ShowLobby() {
        _menu.SetActive( true );
        _lobby.SetActive( true );
    }

    public void ShowMenu( bool show ) {
        _menu.SetActive( show );
    }

    public void SetFinalText( RoundStyle style, Team winner, bool restarting ) {
        _results.SetActive( false );
        _final.SetActive( true );
        // Trim drops the leading space when there is no winner: Delta and restarting give "Delta
        // wins. Restarting...", None and restarting give "Restarting...", and None alone gives an
        // empty text.
        _finalText.text = ( ( winner == Team.None ? "" : winner + " wins." ) + ( restarting ? " Restarting..." : "" ) ).Trim();
    }

    public void ShowResults() {
        _final.SetActive( false );
        _results.SetActive( true );
    }
}
