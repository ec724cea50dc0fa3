/*
 * Checks the Settings events and persistence in a fresh game whose GameData sensitivity is 7.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SettingsTests {

    static void _NewGame() {
        World.New();
        World.Add<GameData>().DefaultSensitivity = 7f;
        Settings.Reset();
    }

    [Fact]
    public void ChangesRaiseEventsConsentSavesAtOnceAndResetSendsEveryDefault() {
        _NewGame();
        var events = new List<object>();
        Settings.qualityChanged += value => events.Add( value );
        Settings.volumeChanged += value => events.Add( value );
        Settings.sensitiveChanged += value => events.Add( value );
        Settings.frameRateChanged += value => events.Add( value );
        Settings.m_volume = 0.5f;
        // Setting the same volume twice must raise its event only once.
        Settings.m_volume = 0.5f;
        Settings.m_currentQuality = 3;
        Settings.m_gdpr = true;
        // Consent is written to PlayerPrefs as soon as it is set, without a call to Save.
        Assert.Equal( 1, PlayerPrefs.GetInt( "ph.settings.gdpr", 0 ) );
        Settings.Reset();
        // Only 0.5 and 3 come from the changes; Reset must then send 1, 7 and false, where 7
        // matches the GameData sensitivity.
        Assert.Equal( new object[] { 0.5f, 3, 1f, 7f, false }, events );
    }

    [Fact]
    public void LoadFallsBackToTheGameDataSensitivityAndRestoresSavedValues() {
        _NewGame();
        Settings.m_sensitive = 20f;
        Settings.Load();
        // Nothing has been saved yet, so Load replaces 20 with the GameData value.
        Assert.Equal( 7f, Settings.m_sensitive );
        Settings.m_currentQuality = 1;
        Settings.m_volume = 0.2f;
        Settings.FrameRate = true;
        Settings.Save();
        Settings.Reset();
        Settings.Load();
        Assert.Equal( new object[] { 1, 0.2f, true }, new object[] { Settings.m_currentQuality, Settings.m_volume, Settings.FrameRate } );
    }
}
