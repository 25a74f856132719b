/*
 * Keeps a key=value config file in the app's persistent data folder and exposes its exportPath
 * value. Start computes a platform-specific default path before calling LoadConfig, because a
 * missing file is created with that default and then read back. After every load, the export
 * controller is told to refresh its path variables. SetNewExportPath rewrites the exportPath row
 * and reloads through the same route.
 */
using Quatabex.Application;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;


namespace Quatabex.Components
{
public class ConfigComponent : CubeSimElement
{
    

    /// <summary>
    /// Appended directly to persistentDataPath, so it carries its own leading slash.
    /// </summary>
    private string configFileName = "/config.txt";
    public string[] configFileContent;
    public string exportPath;

    public string defaultExportPath;
    
    void Start()
    {
        // Picks the separator by platform. Both branches go two folders up from the data folder
        // into the simulation output folder, e.g. a dataPath of .../proj/Assets gives
        // .../proj/Assets/../../openSCAD Library/simulation_output_files/.
        if(Path.DirectorySeparatorChar == '/')
            {
                defaultExportPath = UnityEngine.Application.dataPath + "/../../openSCAD Library/simulation_output_files/";
            }
            else
            {
                defaultExportPath = UnityEngine.Application.dataPath + "\\..\\..\\openSCAD Library\\simulation_output_files\\";
            }
        // Runs after the default path is set, since CreateConfigFile writes that value when no
        // file exists.
        LoadConfig();
    }

    public void SetNewExportPath(string newExportPath)
    {
        // Empty or null input leaves the file untouched and skips the reload.
        if(newExportPath == "" || newExportPath == null)
        {
            return;
        }
        int whereToReplace = 0;
        List<string> configFileContentList = new List<string>();
        if(configFileContent != null)
        {   
            // Records the index of the exportPath row. That row is removed and the new one
            // appended, so it ends up last in the file.
            int indexer = 0;
            foreach(string row in configFileContent)
            {
                string[] tmpArray = row.Split("="[0]);
                if(tmpArray[0] == "exportPath")
                {
                    whereToReplace = indexer;
                    tmpArray[1] = newExportPath;
                    break;
                }
                indexer++;
            }
            string updatedRow = "exportPath=" + newExportPath;
            // e.g. rows {"a=1", "exportPath=C:\out"} with input D:\new are written as {"a=1",
            // "exportPath=D:\new"}.
            configFileContentList = configFileContent.ToList<string>();
            configFileContentList.RemoveAt(whereToReplace);
            configFileContentList.Add(updatedRow);
            File.WriteAllLines(UnityEngine.Application.persistentDataPath + configFileName, configFileContentList);
        }
        // Reloads even when nothing was written, so exportPath and the export controller match
        // what is on disk.
        LoadConfig();
    }

    public void LoadConfig()
    {
        // A missing file is created by CreateConfigFile, which calls LoadConfig again; that second
        // pass finds the file and parses it.
        if(File.Exists(UnityEngine.Application.persistentDataPath + configFileName))
        {
            configFileContent = System.IO.File.ReadAllLines(UnityEngine.Application.persistentDataPath + configFileName);
        GetExportPath();
        }
        else
        {
            CreateConfigFile();
        }
        // Runs on every load, including the nested one after the file is created.
        app.controller.exportController.UpdateExportPathVariables();

    }

    public void GetExportPath()
    {
        foreach(string row in configFileContent)
        {
            // The limit of 2 keeps any '=' inside the path, so "exportPath=a=b" yields "a=b". Rows
            // without '=' never match, and if several rows match, the last one wins.
            string[] tmpArray = row.Split("="[0], 2);
            if(tmpArray[0] == "exportPath")
            {
                exportPath = tmpArray[1];
            }
        }
    }

    public void CreateConfigFile()
    {
        // Overwrites any existing file with a single exportPath row holding the default.
        System.IO.File.WriteAllLines(UnityEngine.Application.persistentDataPath + configFileName,
                                            new string[]{"exportPath=" + defaultExportPath});
        LoadConfig();
    }

    


}


}
