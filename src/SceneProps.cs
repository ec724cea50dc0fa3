/*
 * Picks a random prop for the current scene by rarity: a roll from 0 to 99 selects the first pair
 * whose range accepts it, then a prop is drawn evenly from that pair. The scene's instance is
 * found on first use and cached, and the cache is cleared on every scene load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneProps : MonoBehaviour
{
    [SerializeField] List<PairTypesProps> pairsTypesProps;

    static bool isSubscribed = false;

    static SceneProps _cachedInstance = null;
    public static SceneProps GetInstance() {
        if ( _cachedInstance == null ) {
            _cachedInstance = FindObjectOfType<SceneProps>();
        }
        return _cachedInstance;
    }

    static void ClearCachedInstance(Scene scene, LoadSceneMode mode) {
        _cachedInstance = null;
    }

    private void OnEnable()
    {
        // The static flag stops later instances from adding the sceneLoaded handler again.
        if ( !isSubscribed ) {
            SceneManager.sceneLoaded += ClearCachedInstance;
        }
        isSubscribed = true;
    }

    public Prop GetRandomProp()
    {
        int choosedVal = UnityEngine.Random.Range(0, 100);

        // First throws if no range covers the roll, and the chosen pair needs at least one prop.
        var choosedPair = pairsTypesProps.First(x => x.range.IsInner(choosedVal));

        return choosedPair.props[UnityEngine.Random.Range(0, choosedPair.props.Count)];
    }

    [Serializable]
    class PairTypesProps
    {
        public GameData.PropRarityTypes propRarityType;
        [MinMax(0, 100, "min", "max")] public MinMaxInt range; 
        public List<Prop> props;

        public PairTypesProps(GameData.PropRarityTypes propRarityType, MinMaxInt range, List<Prop> props)
        {
            this.propRarityType = propRarityType;
            this.range = range;
            this.props = props;
        }
    }
}
