/*
 * Saves and loads two XML files in a PlayerData folder under Unity's persistent data path: player
 * settings and game progression, each written with XmlSerializer. The progression file is XML
 * despite its extension. Saving creates the folder when needed and overwrites the file.
 * LoadSettings always returns an object and writes a default file when none exists.
 * LoadProgression returns null when no save exists, and CreateProgression writes a fresh record.
 * SavedGameExists starts false and only reflects the last save or load in this session, while
 * ProgressionExists checks the disk.
 */
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public static class DataManager 
{
    static string m_dataPath = Application.persistentDataPath + "/PlayerData/";
    static string m_settingsFileName = "PlayerSettings.xml";
    static string m_progressionName = "SaveData.mari";
    
    static bool m_savedGameExists = false;
    public static bool SavedGameExists { get { return m_savedGameExists; } }
       
    //Save a text file with all the player's current audio and video settings
    public static void SaveSettings(PlayerSettings currentSettings)
    {
        if (!Directory.Exists(m_dataPath))
            Directory.CreateDirectory(m_dataPath);
	
        // FileMode.Create truncates an existing file, so a shorter document leaves no old bytes
        // behind.
        using (var stream = new FileStream(m_dataPath + m_settingsFileName, FileMode.Create))
        {
            var serializer = new XmlSerializer(typeof(PlayerSettings));
            serializer.Serialize(stream, currentSettings);
            stream.Close();
        }
        Debug.Log("Current settings saved to: " + m_dataPath + m_settingsFileName);
    }
    //Search the PlayerData file for existing player settings and apply them if found.
    public static PlayerSettings LoadSettings()
    {
        // PlayerSettings derives from ScriptableObject, so the default comes from CreateInstance
        // rather than new.
        PlayerSettings tempSettings = ScriptableObject.CreateInstance<PlayerSettings>();

        if (File.Exists(m_dataPath + m_settingsFileName))
        {
            using (var stream = new FileStream(m_dataPath + m_settingsFileName, FileMode.Open))
            {
                Debug.Log("Found previously saved player settings in" + m_dataPath);
                var serializer = new XmlSerializer(typeof(PlayerSettings));
                // Malformed XML makes Deserialize throw; the "as" cast gives null if the result is
                // not a PlayerSettings.
                tempSettings = serializer.Deserialize(stream) as PlayerSettings;
                stream.Close();

                return tempSettings;
            }
        }
        else
        {
            Debug.Log("No saved settings were found. Creating new file.");
            // Writes the all-default settings so the next launch finds a file.
            SaveSettings(tempSettings);

            return tempSettings;
        }        
    }

    public static void SaveProgression(PlayerProgression currentProgression)
    {
        if (!Directory.Exists(m_dataPath))
            Directory.CreateDirectory(m_dataPath);

        using (var stream = new FileStream(m_dataPath + m_progressionName, FileMode.Create))
        {
            Debug.Log("Progression file saved to " + m_dataPath);
            var serializer = new XmlSerializer(typeof(PlayerProgression));
            serializer.Serialize(stream, currentProgression);
            stream.Close();
        }
        // Set only after the write has finished without throwing.
        m_savedGameExists = true;
    }

    public static PlayerProgression LoadProgression()
    {
        PlayerProgression progressionData = new PlayerProgression();

        if (File.Exists(m_dataPath + m_progressionName))
        {
            using (var stream = new FileStream(m_dataPath + m_progressionName, FileMode.Open))
            {
                Debug.Log("Previously saved progression data found in " + m_dataPath);
                m_savedGameExists = true;

                var serializer = new XmlSerializer(typeof(PlayerProgression));
                progressionData = serializer.Deserialize(stream) as PlayerProgression;
                stream.Close();

                return progressionData;
            }
        }
        else
        {
            Debug.Log("No previously saved progression data found.");
            m_savedGameExists = false;
            // Callers must handle null here; CreateProgression is the way to start a new save.
            return null;
        }
    }
    public static PlayerProgression CreateProgression()
    {
        PlayerProgression newProgression = new PlayerProgression();
        // The fresh record has an empty level and hub name and an ability setting of -1.
        SaveProgression(newProgression);

        return newProgression;
    }
    
    public static bool ProgressionExists()
    {
        if (File.Exists(m_dataPath + m_progressionName))
            return true;

        return false;
    }
}
