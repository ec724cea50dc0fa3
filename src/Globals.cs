namespace PropHunt {

    /// <summary>
    /// Global access to the game's configuration.
    /// </summary>
    public static class Globals {
        public static GameData gameConfig {
            get { return GameData.Instance; }
        }
    }
}
