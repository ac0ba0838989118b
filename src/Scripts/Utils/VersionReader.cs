/*
 * Reads the public and internal version strings from a text file at a relative path and caches
 * them, loading on the first getter call that finds its value empty.
 */
using TellaDor.Services;
using System;
using Zenject;


public static class VersionReader
{
    public static string VersionFile = ".\\JALTALORVersion.txt";
    public static string publicversion = string.Empty;
    public static string internalversion =   string.Empty; 



    public static string GetPublicVersion()
    {
        // A missing or empty file leaves the value empty, so each call reads again.
        if (string.IsNullOrEmpty(publicversion))
            ReadLatestVersion();
        return publicversion;
    } 
    public static string GetInternalVersion()
    {
        if (string.IsNullOrEmpty(internalversion))
            ReadLatestVersion();
        return internalversion; 

    }
    public static void ReadLatestVersion()
    {
        //comprobar que existe el archivo de versions
        if (FileManager.existFile(VersionFile))
        {
            string[] version = FileManager.readFile(VersionFile);
            if(version.Length > 0)
            {  
                // For example "2.1_345" gives public "2.1" and internal "345"; with no underscore
                // both get the whole line.
                string[] splitVersion = version[0].Split('_');
                if (splitVersion.Length > 1)
                {
                    publicversion = splitVersion[0];
                    internalversion = splitVersion[1];
                }
                else
                {
                    publicversion = splitVersion[0];
                    internalversion = splitVersion[0];
                }

                 
            }
           
        }
    }
}
