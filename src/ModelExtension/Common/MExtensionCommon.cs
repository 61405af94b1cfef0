/*
 * Converts between command names and integer command IDs, mostly for the ModelFeature enum, which
 * is found at runtime by its full name. Name lookups strip a leading "cmdIBM" prefix from either
 * an enum member name or an entry in the design manager's MenuStringIDList. Parsing goes the other
 * way and returns -1 when no enum type is available.
 */
using System;

namespace IBM.Data.Tools.ModelExtension.Common
{
    public class MExtensionCommon
    {
        public const string CmdIBM = "cmdIBM";

        public MExtensionCommon()
        {
        }

        /// <summary>
        /// Returns null when no ModelFeature member has the value cmdID.
        /// </summary>
        public static string CommandIDToString(int cmdID)
        {
            string str = System.Enum.GetName(System.Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature"), cmdID);

            if (str != null)
            {
                if (str.Length > 0)
                {
                    if (str.StartsWith(CmdIBM))
                    {
                        // Example: "cmdIBMSave" becomes "Save", and a name that is exactly
                        // "cmdIBM" becomes an empty string.
                        str = str.Substring("cmdIBM".Length, str.Length - "cmdIBM".Length);
                    }
                }
            }

            return str;
        }

        public static string CommandIDToString(string cmdIDStr)
        {
            string str = null;

            // TryGetValue leaves str null for an unknown key, so the null check below also covers
            // IDs missing from the list.
            MExtensionDesignManager.GetManager().MenuStringIDList.TryGetValue(cmdIDStr, out str);

            if (str != null)
            {
                if (str.Length > 0)
                {
                    if (str.StartsWith(CmdIBM))
                    {
                        str = str.Substring("cmdIBM".Length, str.Length - "cmdIBM".Length);
                    }
                }
            }

            return str;
        }

        public static string CommandIDToString(int cmdID, Type enumType)
        {
            string str = System.Enum.GetName(enumType, cmdID);

            // This drops the length check used above, which gives the same result because an empty
            // name cannot start with the prefix.
            if (str != null && str.StartsWith(CmdIBM))
            {
                str = str.Substring("cmdIBM".Length, str.Length - "cmdIBM".Length);
            }

            return str;
        }

        public static int StringToCommandIDInt(string commandID, Type enumType)
        {
            // -1 is returned only when enumType is null; Enum.Parse throws rather than returning
            // -1 when commandID names no member.
            int cmdIDInt = -1;

            if (enumType != null)
            {
                object enumObj = System.Enum.Parse(enumType, commandID);

                cmdIDInt = System.Convert.ToInt32(enumObj);
            }

            return cmdIDInt; 
        }

        public static int StringToCommandIDInt(string commandID)
        {
            int cmdIDInt = -1;
            // Type.GetType with a name that has no assembly part searches only the calling
            // assembly and mscorlib, and returns null otherwise.
            Type enumType = System.Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature");

            if (enumType != null)
            {
                object enumObj = System.Enum.Parse(enumType, commandID);

                cmdIDInt = System.Convert.ToInt32(enumObj);
            }

            return cmdIDInt;
        }

        public static ModelFeature StringToModelFeature(string modelFeatureStr)
        {
            int cmdIDInt = -1;
            Type enumType = System.Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature");

            if (enumType != null)
            {
                object enumObj = System.Enum.Parse(enumType, modelFeatureStr);

                cmdIDInt = System.Convert.ToInt32(enumObj);
            }

            // When the type is not found, this cast gives (ModelFeature)-1, which need not be a
            // defined member.
            return (ModelFeature)cmdIDInt;
        }
    }
}
