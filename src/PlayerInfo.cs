/*
 * Keeps the player's progress as a singleton and stores part of it in a binary file under
 * Application.persistentDataPath. Awake reads the file if it exists, and Save rewrites it whole,
 * both through a SaveData holder. Only the last level, coins, high score and the four power-up
 * indices are stored; health and the current-run fields live only in memory.
 */
using UnityEngine;
using System.IO;

public class PlayerInfo : Singleton<PlayerInfo>
{
    private string fileName = "/PlayerInfo.dat";

    public int lastLevel = 0;
    public int coins = 0;

    //Power Ups
    public int heliCapIndex;
    public int magnetIndex;
    public int plasmaIndex;
    public int stormIndex;

    public long highScore = 0;

    //stats
    public int health = 5;
    public int maxHealth = 5;

    //stats during execution
    public int currentCoins = 0;
    public int currentLevel;
    public bool showHighScoreTag = false;
    public long currentScore = 0;
    public float currentTimeScale = 1f;

    void Awake()
    {
        // With no file, the fields keep their defaults, e.g. coins 0.
        if (File.Exists(Application.persistentDataPath + fileName))
        {
            using (FileStream fileStream = File.Open(Application.persistentDataPath + fileName, FileMode.Open))
            using (BinaryReader reader = new BinaryReader(fileStream))
            {
                SaveData saveData = new SaveData();
                // The read order must match the Write order in Save: two ints, a long, then four
                // ints, 32 bytes in all; a shorter file makes the reader throw
                // EndOfStreamException.
                saveData.lastLevel = reader.ReadInt32();
                saveData.coins = reader.ReadInt32();
                saveData.highScore = reader.ReadInt64();
                saveData.heliCapIndex = reader.ReadInt32();
                saveData.magnetIndex = reader.ReadInt32();
                saveData.plasmaIndex = reader.ReadInt32();
                saveData.stormIndex = reader.ReadInt32();

                heliCapIndex = saveData.heliCapIndex;
                magnetIndex = saveData.magnetIndex;
                plasmaIndex = saveData.plasmaIndex;
                stormIndex = saveData.stormIndex;
                coins = saveData.coins;
                highScore = saveData.highScore;
                lastLevel = saveData.lastLevel;
            }
        }
    }

    public void Save()
    {
        // File.Create truncates any old file, so each save replaces the previous one.
        using (FileStream fileStream = File.Create(Application.persistentDataPath + fileName))
        using (BinaryWriter writer = new BinaryWriter(fileStream))
        {
            SaveData saveData = new SaveData();

            saveData.lastLevel = lastLevel;
            saveData.coins = coins;
            saveData.highScore = highScore;
            saveData.heliCapIndex = heliCapIndex;
            saveData.magnetIndex = magnetIndex;
            saveData.plasmaIndex = plasmaIndex;
            saveData.stormIndex = stormIndex;

            // The order of these calls, not SaveData's field order, sets the file layout.
            writer.Write(saveData.lastLevel);
            writer.Write(saveData.coins);
            writer.Write(saveData.highScore);
            writer.Write(saveData.heliCapIndex);
            writer.Write(saveData.magnetIndex);
            writer.Write(saveData.plasmaIndex);
            writer.Write(saveData.stormIndex);
        }
    }
}

[System.Serializable]
class SaveData
{
    public int coins;
    public int lastLevel;

    public int heliCapIndex;
    public int magnetIndex;
    public int plasmaIndex;
    public int stormIndex;

    public long highScore;
}
