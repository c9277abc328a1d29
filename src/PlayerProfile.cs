/*
 * Reads and writes the player's saved profile in PlayerPrefs. Integer totals pass through Hash.En
 * when saved and Hash.De when read, while player data and the map list are stored as JSON strings.
 * PlayerFirstPlay writes the starting state that the readers rely on.
 */
using UnityEngine;

public static class PlayerProfile
{
    public static string GetName()
    {
        return PlayerPrefs.GetString("whatttt");
    }

    public static int GetCoin()
    {
        return Hash.De(PlayerPrefs.GetInt("system32"));
    }

    public static int GetGem()
    {
        // Gems live under key "iphone6s" and are decoded the same way as coins.
        return Hash.De(PlayerPrefs.GetInt("iphone6s"));
    }

    public static PlayerData GetDataPlayer()
    {
        // Unlike GetMaps, there is no empty check here; PlayerFirstPlay or SavePlayer must have
        // saved PlayerData first.
        return JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerData"));
    }

    public static ListMap GetMaps()
    {
        string json = PlayerPrefs.GetString("ListMap");
        if (!json.Equals(string.Empty))
        {
            return JsonUtility.FromJson<ListMap>(json);
        }
        else
        {
            // With nothing saved, a new list is built with 30 as its argument.
            return new ListMap(30);
        }
    }

    public static void SaveMaps(ListMap listMaps)
    {
        string json = JsonUtility.ToJson(listMaps);
        PlayerPrefs.SetString("ListMap", json);
    }

    public static void PlayerFirstPlay(Player data)
    {
        PlayerData playerData = new PlayerData();
        playerData.damage = data.dmgBase;
        playerData.level = 1;
        playerData.armor = data.armor;
        playerData.health = data.health;
        PlayerPrefs.SetString("whatttt", "I'm Dino");
        // Sets the flag MainMenuManager checks, so this runs only once.
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.SetInt("system32", Hash.En(0));
        PlayerPrefs.SetInt("ahuuhhu", Hash.En(0));
        // Soul
        PlayerPrefs.SetInt("window98", Hash.En(0));

        // Empty strings make GetMaps and the ItemsManager Get methods build fresh lists on the
        // next load.
        PlayerPrefs.SetString("ListMap", string.Empty);
        PlayerPrefs.SetString("ListSword", string.Empty);
        PlayerPrefs.SetString("ListArmor", string.Empty);
        PlayerPrefs.SetString("ListPendant", string.Empty);
        PlayerPrefs.SetString("ListRing", string.Empty);
        SavePlayer(playerData);
    }

    public static void SavePlayer(PlayerData playerData)
    {
        string json = JsonUtility.ToJson(playerData);
        PlayerPrefs.SetString("PlayerData", json);
    }
}
