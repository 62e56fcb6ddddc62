/*
 * A wrapper over the Win32 private-profile (INI) functions in kernel32, using their ANSI entry
 * points. Every read goes straight to the file at FilePath, with nothing cached. Text comes back
 * in fixed byte buffers, 32 KB for section lists and 1 KB for one value, and is decoded with
 * Encoding.Default, the system ANSI code page. Each write checks the returned status, throws a
 * Win32Exception built from the last Win32 error on failure, and then flushes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace Ralsavel.DVRClient.EventConfigurator
{
    public class IniFile
    {
        /// <summary>
        /// With checkExistance set, a missing file throws ApplicationException. The name is made
        /// absolute because the profile functions search the Windows directory for a name given
        /// without a path.
        /// </summary>
        public IniFile(string fileName, bool checkExistance)
        {
            if (checkExistance && !File.Exists(fileName))
            {
                throw new ApplicationException("File '" + fileName + "' not found");
            }
            FilePath = (new FileInfo(fileName)).FullName;
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Used only when SetValue formats integers.
        /// </summary>
        public CultureInfo Culture = CultureInfo.InvariantCulture;

        public List<string> GetSections()
        {
            // Room for 32768 bytes of section names, which come back null-separated. Empty
            // entries are dropped, so a file with no sections gives no names.
            var retVal = new byte[0x8000];
            int bytesReturned = GetPrivateProfileSectionNames(retVal, retVal.Length, FilePath);
            string names = Encoding.Default.GetString(retVal, 0, bytesReturned);
            var sectionNames = new List<string>(names.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
            return sectionNames;
        }

        /// <summary>
        /// Reads all section names again on every call. List.Contains compares exactly, so a name
        /// that differs only in case is reported as missing.
        /// </summary>
        public bool HasSection(string section)
        {
            return GetSections().Contains(section);
        }

        public List<string> GetKeys(string section)
        {
            var keys = new List<string>(GetKeysAndValues(section).Keys);
            return keys;
        }

        /// <summary>
        /// The section comes back as null-separated "key=value" entries. Each entry is split at its
        /// first '=' only, so "a=b=c" gives key "a" and value "b=c", and entries with no '=' are
        /// skipped. A key repeated after trimming makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetKeysAndValues(string section)
        {
            var keysAndValues = new Dictionary<string, string>();

            var retVal = new byte[0x8000];
            int bytesReturned = GetPrivateProfileSection(section, retVal, retVal.Length, FilePath);
            string rows = Encoding.Default.GetString(retVal, 0, bytesReturned);
            // An empty section gives one empty string here, which is skipped because it has no
            // '='.
            string[] strings = rows.TrimEnd('\0').Split('\0');

            foreach (string str in strings)
            {
                string[] stringsInRow = str.Split(new[] { '=' }, 2);
                if (stringsInRow.Length == 2)
                {
                    keysAndValues.Add(stringsInRow[0].Trim(), stringsInRow[1].Trim());
                }
            }
            return keysAndValues;
        }

        public string GetString(string section, string key)
        {
            return GetString(section, key, "");
        }

        /// <summary>
        /// Returns defVal when the key is missing, and a value longer than the 1024-byte buffer
        /// comes back cut short.
        /// </summary>
        public string GetString(string section, string key, string defVal)
        {
            var retVal = new byte[1024];
            int bytesReturned = GetPrivateProfileString(section, key, defVal, retVal, retVal.Length, FilePath);
            return Encoding.Default.GetString(retVal, 0, bytesReturned);
        }

        public int GetIntegerKey(string section, string key)
        {
            return GetInteger(section, key, 0);
        }

        /// <summary>
        /// Windows parses the number itself, not Culture, and returns defVal when the key is
        /// absent.
        /// </summary>
        public int GetInteger(string section, string key, int defVal)
        {
            return GetPrivateProfileInt(section, key, defVal, FilePath);
        }

        public Boolean GetBoolean(string section, string key)
        {
            return GetBoolean(section, key, false);
        }

        public Boolean GetBoolean(string section, string key, bool defVal)
        {
            // The default is passed as "True" or "False", so a missing key goes through the same
            // switch. The match ignores case, so "yes" becomes "YES" and gives true, while any
            // other text, such as "1" or an empty value, throws ApplicationException.
            switch (GetString(section, key, defVal.ToString()).ToUpper())
            {
                case "TRUE":
                case "YES":
                    return true;
                case "FALSE":
                case "NO":
                    return false;
                default:
                    throw new ApplicationException("Bad boolean value for '" + key + "' in [" + section + "]");
            }
        }


        public void SetValue(string section, string key, string value)
        {
            int status = WritePrivateProfileString(section, key, value, FilePath);
            if (status == 0)
            {
                throw (new Win32Exception());
            }
            Flush();
        }

        public void SetValue(string section, string key, int value)
        {
            SetValue(section, key, value.ToString(Culture));
        }

        public void SetValue(string section, string key, bool value)
        {
            // bool.ToString writes "True" or "False", both of which GetBoolean reads back.
            SetValue(section, key, value.ToString());
        }

        public void DeleteKey(string section, string key)
        {
            // A null value tells Windows to remove the key.
            int status = WritePrivateProfileString(section, key, null, FilePath);
            if (status == 0)
            {
                throw (new Win32Exception());
            }
            Flush();
        }

        public void DeleteSection(string section)
        {
            // A null section body tells Windows to remove the whole section.
            int status = WritePrivateProfileSection(section, null, FilePath);
            if (status == 0)
            {
                throw (new Win32Exception());
            }
            Flush();
        }

        private void Flush()
        {
            // An all-null call asks Windows to flush its cached profile writes to disk, and its
            // result is ignored.
            WritePrivateProfileString(null, null, null, FilePath);
        }

        /// <summary>
        /// The A-suffixed entry points take ANSI strings, which matches DllImport's default ANSI
        /// marshaling. SetLastError lets Win32Exception pick up the failure code.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileIntA", SetLastError = true)]
        private static extern int GetPrivateProfileInt(
            string lpApplicationName,
            string lpKeyName,
            int nDefault,
            string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringA", SetLastError = true)]
        private static extern int WritePrivateProfileString(
            string lpApplicationName,
            string lpKeyName,
            string lpString,
            string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA", SetLastError = true)]
        private static extern int GetPrivateProfileString(
            string lpApplicationName,
            string lpKeyName,
            string lpDefault,
            byte[] lpReturnedString,
            int nSize,
            string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileSectionNamesA", SetLastError = true)]
        private static extern int GetPrivateProfileSectionNames(
            byte[] lpszReturnBuffer,
            int nSize,
            string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileSectionA", SetLastError = true)]
        private static extern int GetPrivateProfileSection(
            string lpAppName,
            byte[] lpReturnedString,
            int nSize,
            string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileSectionA", SetLastError = true)]
        private static extern int WritePrivateProfileSection(
            string lpAppName,
            string lpString,
            string lpFileName);
    }
}
