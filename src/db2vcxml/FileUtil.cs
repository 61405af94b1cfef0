using System;
using System.IO;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>Where the cache lives: a folder IBM\vsnet2005 under the user's application data.</summary>
    public class FileUtil
    {
        public static string getAppDataLocation()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>The cache folder, or with fileNotDir the cache file in it.</summary>
        public static string getDefaultCacheLocation(bool fileNotDir)
        {
            string dir = getAppDataLocation() + "\\IBM\\vsnet2005";
            return fileNotDir ? dir + "\\userCache.xml" : dir;
        }

        /// <summary>Replaces each character that a file name cannot hold with '_'.</summary>
        public static void fixNameToFileFriendly(ref string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            foreach (char c in "\\/:*?\"<>|;=")
                name = name.Replace(c, '_');
        }

        /// <summary>Creates dir\prefix.ext, or dir\prefixN.ext for the first N not taken.</summary>
        public static void createUniqueFile(string dir, string prefix, string ext, out FileStream fs)
        {
            fixNameToFileFriendly(ref prefix);
            string suffix = ext == null || ext.Length == 0 ? "" : "." + ext;
            for (int i = 0; ; i++)
            {
                string path = dir + "\\" + prefix + (i == 0 ? "" : i.ToString()) + suffix;
                if (File.Exists(path))
                    continue;
                fs = new FileStream(path, FileMode.CreateNew);
                return;
            }
        }

        public static void createUniqueFileRoutine(string dir, string routineName, string name, string ext, out FileStream fs)
        {
            createUniqueFile(dir, routineName + "." + name, ext, out fs);
        }

        /// <summary>True in olderVersion when file exists but its root element is not tag.</summary>
        public static void olderFileExists(string file, string tag, out bool olderVersion)
        {
            olderVersion = false;
            if (!File.Exists(file))
                return;
            System.Xml.XmlDocument doc;
            olderVersion = !XmlHelper.tryLoadXml(File.ReadAllText(file), out doc) || doc.DocumentElement.Name != tag;
        }
    }

    /// <summary>Writes a text file of the cache.</summary>
    public class FileManager
    {
        public static bool write(string path, string content)
        {
            try
            {
                File.WriteAllText(path, content);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }

    /// <summary>Reads a text file of the cache (FileManager.write's other side).</summary>
    public class CacheFileReader
    {
        /// <summary>The text of path, null when there is no such file; false when it can't be read.</summary>
        public static bool read(string path, out string content)
        {
            content = null;
            try
            {
                if (File.Exists(path))
                    content = File.ReadAllText(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
