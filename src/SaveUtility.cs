/*
 * Reads and writes JSON files under Unity's persistentDataPath and loads JSON TextAssets from
 * Resources. The Save overload without prettyPrint and Load pass text through Cryptography. The
 * prettyPrint Save and both SaveResources overloads write plain JSON. Names come without .json,
 * which each path-based method appends.
 */
using UnityEngine;

public static class SaveUtility
{
	public static string Path
	{
		get
		{
			return Application.persistentDataPath + "/";
		}
	}

	public static void Save<T>(string name, T data)
	{
		string json = JsonUtility.ToJson(data);
		json = Cryptography.Encrypt (json);
		System.IO.File.WriteAllText(Path + name + ".json", json);
	}

	public static void Save<T>(string name, T data, bool prettyPrint)
	{
		string json = JsonUtility.ToJson(data, prettyPrint);
		System.IO.File.WriteAllText(Path + name + ".json", json);
	}

	public static void SaveResources<T>(string name, T data)
	{
		string json = JsonUtility.ToJson(data);
		// Creates any missing folders for names with subpaths, e.g. Language/English creates
		// Resources/Language.
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path + "Resources/" + name));
		System.IO.File.WriteAllText(Path + "Resources/" + name + ".json", json);
	}

	public static void SaveResources<T>(string name, T data, bool prettyPrint)
	{
		string json = JsonUtility.ToJson(data, prettyPrint);
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path + "Resources/" + name));
		System.IO.File.WriteAllText(Path + "Resources/" + name + ".json", json);
	}

	public static T Load<T>(string name)
	{

		// ReadAllText throws if the file is missing; Exist tests the same path.
		string json = System.IO.File.ReadAllText(Path + name + ".json");
		 json = Cryptography.Decrypt (json);
		return JsonUtility.FromJson<T>(json);
	}

	public static T LoadResources<T>(string name)
	{
		// The name has no extension. A missing asset gives null.
		TextAsset json = Resources.Load (name) as TextAsset;
		if (json == null) return default(T);

		// Resources.Load reads assets packed into the build, not the files SaveResources writes
		// under Path.
		return JsonUtility.FromJson<T>(json.ToString());
	}

	public static bool Exist(string name)
	{
		return System.IO.File.Exists(Path + name + ".json");
	}
}
