/*
 * Serializable save record that DataManager writes as XML. It starts with an empty level and hub
 * name and an ability setting of -1.
 */
using System;

[Serializable]
public class PlayerProgression {
    public float overallInGamePlayTime;
    public string currentLevel = string.Empty;
    public int currentPlayerAbilitySetting = -1;
    public string lastHubAreaReached = string.Empty;
}
