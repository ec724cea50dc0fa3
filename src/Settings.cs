/*
 * Holds player settings in one lazily created instance behind static properties. Quality, volume,
 * sensitivity and frame rate raise their change event only when a set actually changes the value;
 * the gdpr flag raises no event and saves at once. Save and Load move all five values to and from
 * PlayerPrefs, and Reset restores defaults and announces four of them without saving. The first
 * access builds the instance from GetDefaults, which reads GameData.Instance, so GameData must be
 * available by then.
 */
using System;
using UnityEngine;

public class Settings
{
    public static int m_currentQuality
    {
        get { return instance._currentQuality; }
        set
        {
            // Comparing the old and new values means that setting the same value again raises no
            // event.
            int lastValue = instance._currentQuality;
            instance._currentQuality = value;
            if (lastValue != instance._currentQuality)
            {
                if (qualityChanged != null) qualityChanged(instance._currentQuality);
            }
        }
    }
    public static float m_volume
    {
        get { return instance._volume; }
        set
        {
            float lastValue = instance._volume;
            instance._volume = value;
            if (lastValue != instance._volume)
            {
                if (volumeChanged != null) volumeChanged(instance._volume);
            }
        }
    }
    public static float m_sensitive
    {
        get
        {
            return instance._sensitive;
        }
        set
        {
            float lastValue = instance._sensitive;
            instance._sensitive = value;
            if (lastValue != instance._sensitive)
            {
                if (sensitiveChanged != null) sensitiveChanged(instance._sensitive);
            }
        }
    }
    public static bool FrameRate
    {
        get { return instance._frameRate; }
        set
        {
            bool lastValue = instance._frameRate;
            instance._frameRate = value;
            if (lastValue != instance._frameRate)
            {
                if (frameRateChanged != null) frameRateChanged(instance._frameRate);
            }
        }
    }
    public static bool m_gdpr
    {
        get
        {
            return instance._gdpr;
        }

        set
        {
            instance._gdpr = value;
            // Saving here writes every setting to PlayerPrefs, not just this flag.
            Save();
        }
    }

    private bool _frameRate;
    private bool _gdpr;

    public static event Action<int> qualityChanged;
    public static event Action<float> volumeChanged;
    public static event Action<float> sensitiveChanged;
    public static event Action<bool> frameRateChanged;

    static Settings _instance;

    /// <summary>
    /// Kept outside the instance, so Save, Load and Reset leave it untouched.
    /// </summary>
    public static float BackgroundVolume = 0.3f;



    public Settings() { }

    /// <summary>
    /// Defaults are quality 3 and volume 1; frame rate and gdpr start false.
    /// </summary>
    int _currentQuality = 3;
    float _volume = 1f;

    float _sensitive = 15f;

    static Settings instance
    {
        get
        {
            if (_instance == null)
                _instance = GetDefaults();
            return _instance;
        }
    }

    public static Settings GetDefaults()
    {
        // Only sensitivity differs from the field initializers, taking its default from GameData.
        return new Settings
        {
            _sensitive = GameData.Instance.DefaultSensitivity
        };
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("ph.settings.quality", instance._currentQuality);
        PlayerPrefs.SetFloat("ph.settings.volume", instance._volume);
        PlayerPrefs.SetFloat("ph.settings.sensitivity", instance._sensitive);
        // PlayerPrefs has no bool type, so flags are stored as 1 or 0.
        PlayerPrefs.SetInt("ph.settings.framerate", instance._frameRate ? 1 : 0);
        PlayerPrefs.SetInt("ph.settings.gdpr", instance._gdpr ? 1 : 0);

    }

    public static void Load()
    {
        Settings defaults = GetDefaults();
        // Missing keys fall back to the defaults. Values are written straight to the fields, so no
        // change events fire.
        instance._currentQuality = PlayerPrefs.GetInt("ph.settings.quality", defaults._currentQuality);
        instance._volume = PlayerPrefs.GetFloat("ph.settings.volume", defaults._volume);
        instance._sensitive = PlayerPrefs.GetFloat("ph.settings.sensitivity", GameData.Instance.DefaultSensitivity);
        instance._frameRate = PlayerPrefs.GetInt("ph.settings.framerate", defaults._frameRate ? 1 : 0) == 1;
        instance._gdpr = PlayerPrefs.GetInt("ph.settings.gdpr", defaults._gdpr ? 1 : 0) == 1;
    }

    public static void Reset()
    {
        // The old instance is replaced, so earlier unsaved changes are dropped. Gdpr gets no
        // event, and nothing is saved until Save is called.
        _instance = GetDefaults();
        if (qualityChanged != null) qualityChanged(_instance._currentQuality);
        if (volumeChanged != null) volumeChanged(_instance._volume);
        if (sensitiveChanged != null) sensitiveChanged(_instance._sensitive);
        if (frameRateChanged != null) frameRateChanged(_instance._frameRate);
    }
}
