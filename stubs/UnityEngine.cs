// Stand-in for the Unity engine: the members the scripts call, plus the engine's own part
// (frames, serialized fields, scene builders) in Engine. Not Unity; it only lets the scripts run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed, kept;
        public virtual string name { get; set; }

        public static implicit operator bool( Object o ) { return !ReferenceEquals( o, null ) && !o.destroyed; }
        public static bool operator ==( Object a, Object b ) { return a ? ReferenceEquals( a, b ) : !b; }
        public static bool operator !=( Object a, Object b ) { return !( a == b ); }
        public override bool Equals( object other ) { return base.Equals( other ); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return live.OfType<T>().ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static void Destroy( Object o ) {
            // This destroys at once, unlike Unity, which defers the destruction to the end of the
            // current frame.
            o.destroyed = true;
            live.Remove( o );
            if ( o is GameObject ) ( (GameObject)o ).components.ForEach( Destroy );
        }

        public static void DontDestroyOnLoad( Object o ) { ( o as GameObject ?? ( (Component)o ).gameObject ).kept = true; }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }

        public GameObject( string name ) {
            this.name = name;
            activeSelf = true;
            live.Add( this );
            transform = AddComponent<Transform>();
        }

        public void SetActive( bool value ) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add( component );
            live.Add( component );
            // This calls Awake even when the object is inactive, unlike Unity, which waits until
            // the object becomes active.
            Engine.Send( component, "Awake" );
            if ( component ) Engine.Send( component, "OnEnable" );
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() {
            for ( var t = transform; t != null; t = t.parent ) {
                var found = t.GetComponent<T>();
                if ( found != null ) return found;
            }
            return default( T );
        }
    }

    public class Transform : Component {
        public Transform parent { get; private set; }
        public void SetParent( Transform value ) { parent = value; }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class PropertyAttribute : Attribute { }
    public class SerializeField : Attribute { }
    public class HeaderAttribute : PropertyAttribute {
        public readonly string header;
        public HeaderAttribute( string header ) { this.header = header; }
    }

    public static class Random {
        static readonly System.Random _random = new System.Random();
        public static float value { get { return (float)_random.NextDouble(); } }
        public static int Range( int min, int max ) { return _random.Next( min, max ); }
    }

    public static class Mathf {
        public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values are kept in memory only, unlike Unity, which stores preferences on disk across
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> _prefs = new Dictionary<string, object>();
        public static int GetInt( string key, int fallback ) { return _prefs.ContainsKey( key ) ? (int)_prefs[key] : fallback; }
        public static float GetFloat( string key, float fallback ) { return _prefs.ContainsKey( key ) ? (float)_prefs[key] : fallback; }
        public static void SetInt( string key, int value ) { _prefs[key] = value; }
        public static void SetFloat( string key, float value ) { _prefs[key] = value; }
        public static void DeleteAll() { _prefs.Clear(); }
    }

    /// <summary>
    /// The engine's own part: runs frames, fills serialized fields and builds scenes by build index.
    /// </summary>
    public static class Engine {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static void RunFrame() {
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach ( var b in behaviours.Where( b => !b.started ) ) {
                // Only activeSelf is checked, so a behaviour under an inactive parent still gets
                // Start and Update, unlike Unity, which needs the object active in the hierarchy
                // and the behaviour enabled.
                if ( b && b.gameObject.activeSelf ) { b.started = true; Send( b, "Start" ); }
            }
            foreach ( var b in behaviours ) {
                if ( b && b.gameObject.activeSelf ) Send( b, "Update" );
            }
        }

        public static void Fill( Object target, string field, object value ) {
            for ( var type = target.GetType(); type != null; type = type.BaseType ) {
                var f = type.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
                if ( f != null ) { f.SetValue( target, _Deserialize( value, f.FieldType ) ); return; }
            }
            throw new MissingFieldException( target.GetType().Name, field );
        }

        /// <summary>Destroys every object, kept ones too, and clears PlayerPrefs: a fresh start of the game.</summary>
        public static void Clear() {
            Object.live.ToList().ForEach( Object.Destroy );
            PlayerPrefs.DeleteAll();
        }

        // Rows of constructor arguments stand for a serialized list of plain classes, as a scene file holds it.
        static object _Deserialize( object value, Type type ) {
            var rows = value as object[][];
            if ( rows == null ) return value;
            var list = (System.Collections.IList)Activator.CreateInstance( type );
            foreach ( var row in rows ) {
                list.Add( Activator.CreateInstance( type.GetGenericArguments()[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, row, null ) );
            }
            return list;
        }

        internal static void Send( Object target, string message ) {
            var method = target.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null );
            if ( method != null ) method.Invoke( target, null );
        }

        internal static void Load( int buildIndex ) {
            Object.live.OfType<GameObject>().Where( go => !go.kept ).ToList().ForEach( Object.Destroy );
            scenes[buildIndex]();
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager {
        static Scene _active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene( int buildIndex ) {
            _active = new Scene { buildIndex = buildIndex };
            // This loads at once and raises sceneLoaded before returning, unlike Unity, where the
            // load completes in the next frame.
            Engine.Load( buildIndex );
            if ( sceneLoaded != null ) sceneLoaded( _active, LoadSceneMode.Single );
        }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
    }
}
