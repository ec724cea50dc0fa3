using UnityEngine;

/// <summary>
/// A disguise a player can take; its object's name identifies it.
/// </summary>
public class Prop : MonoBehaviour {

    public string GetName() {
        return name;
    }
}
