/*
 * Keeps ammo counts per type in one scene-wide AmmoStorage reached through the static instance. It
 * loads them from PlayerPrefs in Awake and writes them back when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmmoStorage : MonoBehaviour
{
    public static AmmoStorage instance;

    public enum AmmoType
    {
        b9,
        b5_56,
        s12
    }
    public bool usePlayerPrefs;
    public List<AmmoStorageItem> list = new List<AmmoStorageItem>();

    void Awake()
    {
        instance = this;
        LoadData();
    }

    void OnDestroy()
    {
        SaveData();
    }



    public void LoadData()
    {
        if (usePlayerPrefs)
        {
            foreach (var i in list)
            {
                // The key is the enum name plus a suffix, for example "b9:count"; an item with no
                // saved key keeps its inspector count.
                var key = i.type + ":count";
                if (PlayerPrefs.HasKey(key))
                {
                    i.count = PlayerPrefs.GetInt(key);
                }
            }
        }
    }

    public void SaveData()
    {
        foreach (var i in list)
        {
            var key = i.type + ":count";
            PlayerPrefs.SetInt(key, i.count);
        }
        PlayerPrefs.Save();
    }
}
