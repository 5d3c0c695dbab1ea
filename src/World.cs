/*
 * Keeps one static list of LevelInfo, filled first from a local encrypted copy and then replaced
 * from a spreadsheet feed fetched over the web. Awake keeps a single persistent instance, loads
 * the local copy (the file in persistent data, else the bundled Levels resource) and starts the
 * download. LoadLevels(string) parses either source. It writes the parsed text to disk whenever
 * its updated stamp differs from the one stored in PlayerPrefs, so the next start can read the
 * newest data offline.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class World : MonoBehaviour 
{	

	static List<LevelInfo> levels;

    public static World Instance;

	void Awake()
	{
        // A second World in a later scene destroys itself, so the load and fetch here run once per
        // instance that survives.
        if(Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(this.gameObject);

        levels = new List<LevelInfo>();

       // A missing or unreadable local copy only logs an error; the download still starts.
       try{         LoadLevels(GetLocalLevels());}
       catch{Debug.LogError("Problem with levels, must use internet connection to load the new levels.");}
		StartCoroutine(LoadLevels());

	}


    public static List<LevelInfo> Levels
    {
        get
        {
            // Lazy path for access before Awake. It starts the fetch only where Instance is already
            // set; else Awake starts it.
            if (levels == null)
            {
                levels = new List<LevelInfo>(); 
                LoadLevels(GetLocalLevels());
                if (Instance != null)
                    Instance.StartCoroutine(LoadLevels());
            }
            return levels;
        }
    }

	public static  LevelInfo FindLevel(string name)
	{
        // Returns null when no level has that name.
        return Levels.Find(x =>  x.name == name);
	}

    public static  int FindLevelID(LevelInfo info)
    {
        // Matches by checksum rather than by reference, and returns -1 when no level has that
        // checksum.
        return Levels.FindIndex(x => x.checksum == info.checksum);
    }

	static IEnumerator LoadLevels() 
    {
		var www= new WWW("https://spreadsheets.google.com/feeds/list/SPREADSHEET_ID/default/public/values");
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
		else
		{
			Debug.Log ("Data fetched from the cloud!");
			// Clears only after a successful download, so an offline start keeps the cached list. A
			// body that holds no feed of levels (a sign-in or error page) gives the cached list back.
			List<LevelInfo> cached = new List<LevelInfo>(levels);
			levels.Clear();
			try { LoadLevels(www.text); }
			catch { levels.Clear(); }
			if (levels.Count == 0)
			{
				levels.AddRange(cached);
				Debug.Log ("The fetched text holds no levels; the cached ones stay.");
			}
			else
			{
				Debug.Log ("Cloud data creation success!");
			}
			
			
		}
       
	}

    static void AddText(FileStream fs, string value)
    {
        // GetBytes emits no byte order mark, so the file holds only the encrypted text as UTF-8.
        byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
        fs.Write(info, 0, info.Length);
    }

    static void SaveLevelsLocally(string text)
    {
        string path = Path.Combine(Application.persistentDataPath, "Levels.xml");
        Debug.Log(path);
        // File.Create overwrites any earlier copy.
        using (FileStream fs = File.Create(path))
        { 
            
            AddText(fs, GameDataManagement.Encrypt(text));

        }
    }

    static string GetLocalLevels()
    {
        string path = Path.Combine(Application.persistentDataPath, "Levels.xml");
        Debug.Log(path);
        
        // A previously saved download takes priority over the bundled asset; both are stored
        // encrypted and decrypted here.
        if (File.Exists(path))
        {
            
                string content = File.ReadAllText(path);
                Debug.Log("Local Levels Loaded!");
                return GameDataManagement.Decrypt(content);
        }
        else
        {
            Debug.Log("Loading Resources Asset");
            var asset = (TextAsset)Resources.Load("Levels", typeof(TextAsset)); 
            return GameDataManagement.Decrypt(asset.text);
        }
    }

	static void LoadLevels(string text)
	{


        // Stamp of the last saved text, empty on the first run.
        string lastUpdated = PlayerPrefs.GetString("Last Updated");

		XmlReader reader = XmlReader.Create(new StringReader(text));

		string updated = string.Empty;
		string owner = string.Empty;
		string checksum = string.Empty;
		string levelid = string.Empty;
		string leveldata = string.Empty;
		string type = string.Empty;
		string moves = string.Empty;
		string time = string.Empty;
		string table = string.Empty;
		string levelposition = string.Empty;

		
		while(reader.Read())
		{
			// Only the first updated element counts; the empty check skips any later ones.
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "updated" && updated == string.Empty)
			{
				updated = reader.ReadElementContentAsString();

                //if the data changed since the last save, store it locally
                if(lastUpdated != updated)
                {
                    PlayerPrefs.SetString("Last Updated", updated);
                    // Saving happens mid-parse, so the full text is stored before its levels are
                    // read. Text loaded from the local copy carries the stored stamp and is not
                    // rewritten.
                    SaveLevelsLocally(text);
                }

				Debug.Log ("LocalUpdated: " + lastUpdated + "\nCloudUpdated: " + updated);
			}

			// These fields carry over between entries, so an entry lacking one reuses the previous
			// entry's value.
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:levelid")
			{levelid = reader.ReadElementContentAsString();}

			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:leveldata")
			{leveldata = reader.ReadElementContentAsString();}
	
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:checksum")
			{checksum = reader.ReadElementContentAsString();}

			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:owner")
			{owner = reader.ReadElementContentAsString();}


			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:type")
			{type = reader.ReadElementContentAsString();}

			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:moves")
			{moves = reader.ReadElementContentAsString();}

			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:time")
			{time = reader.ReadElementContentAsString();}

			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:table")
			{table = reader.ReadElementContentAsString();}





			// levelposition closes a level: one LevelInfo is added per levelposition element, so
			// it must follow the other fields in each entry.
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "gsx:levelposition")
			{
				levelposition = reader.ReadElementContentAsString();
				levels.Add(new LevelInfo(levelid, leveldata, checksum, owner, type, moves, time,table, levelposition));
			}
		}
	}
}
