/*
 * Keeps the persistent list of levels to play and steps through it in order. GetRandomOrderLevels
 * builds a new order from GameData, keeping the given level first and shuffling the rest, and
 * returns it as build indices. ScenesOrder rebuilds the same list from such indices, and
 * GetNextLevel picks the entry after the active scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomsManager : MonoBehaviour
{
    static PersistentInstance<RoomsManager> _instanceHandler = new PersistentInstance<RoomsManager>();
    public static RoomsManager Instance {
        get { return _instanceHandler.value; }
    }

    public bool isFirstRound {
        get;
        set;
    }

    GameData _gameData;

    GameData gameData {
        get {
            if (!_gameData) {
                _gameData = GameData.Instance;
            }

            return _gameData;
        }
    }

    [OneLine.Separator("Levels")]
    [SerializeField, OneLine.OneLine, OneLine.HideLabel] List<GameData.SceneConfigItem> sceneItems;
   

    bool _isFirstGame = true;

    void Awake()
    {
        _instanceHandler.SetInstance(this);
        _isFirstGame = true;
    }

    [Obsolete]
    public void HasPlayedLevel(string played){
        _isFirstGame = false;
    }

     internal GameData.SceneConfigItem GetNextLevel()
    {
        int currentBuildId = SceneManager.GetActiveScene().buildIndex;

        // An item matches the active scene when its type, cast to int, equals the scene's build
        // index.
        var curScene = sceneItems.IndexOf(sceneItems.Find(x => (int)x.type == currentBuildId));

        // Wraps around: with 3 items and the current one at index 2, the next is index 0. An empty
        // list makes the modulo throw.
        curScene = (curScene + 1) % sceneItems.Count;

        return sceneItems[curScene];
    }


    [Obsolete]
    public string[] GetOrderedLevels() { return null; }

    internal List<int> GetRandomOrderLevels(int firstItem)
    {
        sceneItems = new List<GameData.SceneConfigItem>() { gameData.sceneConfigItems.Find(x => (int)x.type == firstItem) };
        // Ordering by a fresh random value per item shuffles the remaining levels; the list itself
        // is replaced, not only returned.
        sceneItems.AddRange(gameData.sceneConfigItems
            .Where(x => (int)x.type != firstItem)
            .OrderBy(_ => UnityEngine.Random.value)
            .ToList());

        return sceneItems.Select(x => (int)x.type).ToList();
    }

    internal List<int> ScenesOrder {
        set {
            sceneItems = new List<GameData.SceneConfigItem>();
            // Keeps the given order; an index with no matching config adds Find's default value.
            value.Each(x =>
            {
                sceneItems.Add(gameData.sceneConfigItems.Find(item => (int)item.type == x));
            });
        }
    }
}
