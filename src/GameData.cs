using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent game configuration: default sensitivity, team ratio and the configured levels.
/// </summary>
public class GameData : MonoBehaviour {

    static PersistentInstance<GameData> _instanceHandler = new PersistentInstance<GameData>();
    public static GameData Instance {
        get { return _instanceHandler.value; }
    }

    //SETTINGS
    [Header("Settings")]
    public float DefaultSensitivity = 15f;
    public float teamRatio = 1f;
    public List<SceneConfigItem> sceneConfigItems = new List<SceneConfigItem>();

    void Awake() {
        _instanceHandler.SetInstance( this );
    }

    [Serializable]
    public class SceneConfigItem {
        public SceneTypes type;
    }

    /// <summary>
    /// The levels; each value is the scene's build index.
    /// </summary>
    public enum SceneTypes { }

    public enum PropRarityTypes { }
}
