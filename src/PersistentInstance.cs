using UnityEngine;

/// <summary>
/// Holds the first instance of a component alive across scene loads and destroys later duplicates.
/// </summary>
public class PersistentInstance<T> where T : Component {

    public T value { get; private set; }

    public void SetInstance( T instance ) {
        if ( value && value != instance ) {
            Object.Destroy( instance.gameObject );
            return;
        }
        value = instance;
        Object.DontDestroyOnLoad( instance.gameObject );
    }
}
