using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Saved progress (best score per level checksum, lives and the lives clock) and the cipher of the
/// level feed.
/// </summary>
public static class GameDataManagement
{
    public static int currentLevel = 0;
    public static int lastFinishedLevel = -1;

    const string scoreKey = "Score ";
    const string livesKey = "Lives";
    const string timeKey = "Lives Time";
    const string passphrase = "Eight rows of holes, eight columns of holes.";

    public static int LoadLevelData(string checksum)
    {
        return PlayerPrefs.GetInt(scoreKey + checksum);
    }

    public static int LoadLevelData(int levelIndex)
    {
        return LoadLevelData(World.Levels[levelIndex].checksum);
    }

    public static void SaveLevelData(string checksum, int score)
    {
        // Only a better run replaces the saved score.
        if (score > LoadLevelData(checksum))
        {
            PlayerPrefs.SetInt(scoreKey + checksum, score);
        }
    }

    public static int ConvertScoreToStars(int score)
    {
        if (score <= 0)
            return 0;
        if (score <= 9999)
            return 1;
        if (score <= 19999)
            return 2;
        return 3;
    }

    public static int LoadLevelScoreDataAsStars(string checksum)
    {
        return ConvertScoreToStars(LoadLevelData(checksum));
    }

    public static int LoadLives()
    {
        return PlayerPrefs.GetInt(livesKey, LivesCounter.maxLivesValue);
    }

    public static void SaveLives(int lives)
    {
        PlayerPrefs.SetInt(livesKey, lives);
    }

    /// <summary>
    /// The start of the lives clock in ticks; a new player's clock starts now.
    /// </summary>
    public static long LoadTime()
    {
        string saved = PlayerPrefs.GetString(timeKey);
        if (string.IsNullOrEmpty(saved))
        {
            long now = UnbiasedTime.Instance.Now().Ticks;
            SaveTime(now);
            return now;
        }
        return long.Parse(saved);
    }

    public static void SaveTime(long ticks)
    {
        PlayerPrefs.SetString(timeKey, ticks.ToString());
    }

    /// <summary>
    /// AES with a key derived from a fixed phrase; the text is Base64 of the IV and the cipher.
    /// </summary>
    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passphrase));
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            byte[] result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }
    }

    public static string Decrypt(string text)
    {
        byte[] data = Convert.FromBase64String(text);
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passphrase));
            int ivLength = aes.BlockSize / 8;
            byte[] iv = new byte[ivLength];
            Array.Copy(data, iv, ivLength);
            return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, ivLength, data.Length - ivLength), iv));
        }
    }
}
