/*
 * Lazily loads plant definitions into two lookups, one keyed by guid and one by name, on the first
 * use of any public member. Default plants are read as XML text assets from Resources, and custom
 * plants from .xml files under the persistent data path. Defaults load first, so a custom plant
 * with a name already in use gets only a guid entry. The save path for defaults is the Resources
 * folder inside Assets, and the load path is its Resources-relative name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public static class PlantDatabase
{
    public static string DefaultPlantsDirectorySaving { get { return "Assets/Resources/DefaultPlants"; } }
    public static string DefaultPlantsDirectoryLoading { get { return "DefaultPlants"; } }
    public static string CustomPlantsDirectory { get { return Application.persistentDataPath + "/MyPlants"; } }

    public static bool PlantExists(string name)
    {
        EnsureLoaded();
        return propertiesByName.ContainsKey(name);
    }

    public static bool PlantExists(Guid guid)
    {
        EnsureLoaded();
        return propertiesByGuid.ContainsKey(guid);
    }

    private static Dictionary<string, PlantProperties> propertiesByName;
    public static Dictionary<string, PlantProperties> PropertiesByName
    {
        get
        {
            EnsureLoaded();
            return propertiesByName;
        }
    }

    private static Dictionary<Guid, PlantProperties> propertiesByGuid;
    public static Dictionary<Guid, PlantProperties> PropertiesByGuid
    {
        get
        {
            EnsureLoaded();
            return propertiesByGuid;
        }
    }

    private static bool isLoaded = false;
    /// <summary>
    /// isLoaded is set only at the very end of Load. If Load throws, the next access runs it again
    /// from fresh dictionaries.
    /// </summary>
    private static void EnsureLoaded()
    {
        if (!isLoaded)
        {
            Load();
        }
    }

    private static void Load()
    {
        propertiesByGuid = new Dictionary<Guid, PlantProperties>();
        propertiesByName = new Dictionary<string, PlantProperties>();
        var serializer = new XmlSerializer(typeof(PlantProperties));
        var defaultPlants = Resources.LoadAll(DefaultPlantsDirectoryLoading, typeof(TextAsset));
        for (int i = 0; i < defaultPlants.Length; i++)
        {
            // Default assets are not guarded: a malformed asset, or a repeated guid or name,
            // throws out of Load.
            var txt = (defaultPlants[i] as TextAsset).text;
            var pp = serializer.Deserialize(new StringReader(txt)) as PlantProperties;
            propertiesByGuid.Add(pp.guid, pp);
            propertiesByName.Add(pp.plantName, pp);
        }

        // Load custom plants
        if (Directory.Exists(CustomPlantsDirectory))
        {
            string[] filePaths = Directory.GetFiles(CustomPlantsDirectory);
            for (int i = 0; i < filePaths.Length; i++)
            {
                var filePath = filePaths[i];
                // The check matches ".xml" anywhere in the path, not only at the end.
                if (filePath.Contains(".xml"))
                {
                    try
                    {
                        using FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read);
                        using StreamReader sr = new StreamReader(fs);
                        PlantProperties pp = serializer.Deserialize(sr) as PlantProperties;
                        sr.Close();
                        fs.Close();
                        // A custom plant with an already used guid throws, as does malformed XML;
                        // either file is skipped with a warning and the others still load.
                        propertiesByGuid.Add(pp.guid, pp);
                        // When two custom plants share a name, the first one loaded keeps the name
                        // entry.
                        if (!propertiesByName.ContainsKey(pp.plantName)) {
                            propertiesByName.Add(pp.plantName, pp);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("Failed load plant property file " + filePath + "\n" + e.ToString());
                    }
                }
            }
        }
        isLoaded = true;
    }
}
