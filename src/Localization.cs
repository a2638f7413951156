/*
 * Loads translation tables from text assets and looks up strings by table name, key and language.
 * Each LocalizationNode splits its asset into rows by newline and into cells by semicolon or tab.
 * It maps each row's first cell to a row index, and each listed language to a column index. Awake
 * keeps only the first instance across scene loads, processes every node and indexes the nodes by
 * name. GetString uses either the system language or a fixed one. In the editor, Left Control
 * cycles through test languages and reapplies text on every LocalizeUItext.
 */
using UnityEngine;
using XmlUtil;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;


public class Localization : MonoBehaviour {

    [System.Serializable]
    public struct LocalizationNode
    {
        public string name;
        public TextAsset csvFile;
        public Dictionary<string, int> strings;
        public SystemLanguage[] languages;
        public Dictionary<SystemLanguage, int> langsInt;
        public string[,] values;

        public void ProcessNode()
        {
            if (csvFile != null)
            {
                langsInt = new Dictionary<SystemLanguage, int>();
                // languages[i] reads column i, and column 0 holds the key cell itself; a language
                // listed twice throws from Add.
                for (int i = 0; i < languages.Length; i++)
                {
                    langsInt.Add(languages[i], i);            
                }
                strings = new Dictionary<string, int>();
                char[] delimeterChars = { '\n' };
                char[] cellDelimiterChars = { ';', '\t' };
                string[] SplitedText = csvFile.text.Split(delimeterChars);
                for (int i = 0; i < SplitedText.Length - 2; i++)
                {
                    string[] values = SplitedText[i + 1].Split(cellDelimiterChars);
                    if (this.values == null)
                    {
                        this.values = new string[SplitedText.Length - 1, values.Length];
                    }
                    // A key repeated in the first column throws from Add.
                    strings.Add(values[0],i);
                    // A row's cells past the table's width are dropped; missing cells stay empty.
                    for (int j = 0; j < this.values.GetLength(1) && j < values.Length; j++)
                    {
                        this.values[i,j] = values[j];
                    }
                }
            }
        }

        /// <summary>
        /// An unknown key or language, or an empty cell, returns the key itself, so untranslated text
        /// shows unchanged.
        /// </summary>
        public string GetString(string key, SystemLanguage lang)
        {
            if (!strings.ContainsKey(key))
            {
                return key;
            }
            if (!langsInt.ContainsKey(lang))
            {
                return key;
            }
            return values[strings[key], langsInt[lang]] ?? key;
        }
    }

    public enum LanguageType { systemLanguage, definedLanguage}
    public LanguageType languageType = LanguageType.systemLanguage;

    Dictionary<string, LocalizationNode> nodesDict;

    public static Localization Instance;

    public LocalizationNode[] localizationNodes;

    public enum LocalizationBase
    {
        SyranexTrial
    }

    void Awake()
    {
        // A later copy, such as one from reloading the scene that holds this object, destroys
        // itself so the first keeps its tables.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        
        print(LocalizationBase.SyranexTrial.ToString());

        nodesDict = new Dictionary<string, LocalizationNode>();

        for (int i = 0; i < localizationNodes.Length; i++)
        {
            localizationNodes[i].ProcessNode();
            nodesDict.Add(localizationNodes[i].name, localizationNodes[i]);
        }

        Instance = this;
    }

    public SystemLanguage definedLanguage = SystemLanguage.English;
    SystemLanguage[] testLanguages = { SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.Korean};

    public string GetString(string localizationName, string key)
    {
        if (languageType == LanguageType.systemLanguage)
        {
            // An unknown table name throws KeyNotFoundException, unlike an unknown key, which
            // comes back as the key.
            return nodesDict[localizationName].GetString(key, Application.systemLanguage);
        }

        return nodesDict[localizationName].GetString(key, definedLanguage);
    }

    public void ReLocalizeAll()
    {
        LocalizeUItext[] localizeUIs = FindObjectsOfType<LocalizeUItext>();
        for (int i = 0; i < localizeUIs.Length; i++)
        {
            localizeUIs[i].LocalizeProcess();
        }
    }

    int numTestLanguage;

    void Update()
    {
        if (Application.isEditor)
        {
            // Each press moves from system language to English, then Russian, then Korean, then
            // back to system language, and reapplies all texts.
            if (Input.GetKeyDown(KeyCode.LeftControl))
            {
                if (languageType == LanguageType.definedLanguage)
                {
                    numTestLanguage++;
                    if (numTestLanguage >= testLanguages.Length)
                    {
                        numTestLanguage = 0;
                        definedLanguage = testLanguages[numTestLanguage];
                        languageType = LanguageType.systemLanguage;

                        print("Language=" + Application.systemLanguage);
                        ReLocalizeAll();
                    }
                    else
                    {
                        definedLanguage = testLanguages[numTestLanguage];

                        print("Language=" + definedLanguage);
                        ReLocalizeAll();
                    }

                }
                else
                {
                    numTestLanguage = 0;
                    definedLanguage = testLanguages[numTestLanguage];
                    languageType = LanguageType.definedLanguage;
                    ReLocalizeAll();

                    print("Language=" + definedLanguage);
                }
            }
        }
    }
}
