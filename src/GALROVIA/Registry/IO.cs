/*
 * Wraps Microsoft.Win32.Registry so callers can read, write, test, create and delete registry keys
 * and values. Keys are addressed in two ways. One is a full path string starting with a hive name
 * such as HKEY_CURRENT_USER, which goes straight to Registry.GetValue/SetValue or is split by
 * IsKeyExists(string). The other is a RegistryRoots value plus a subkey path, which the private
 * GetRoot overloads map to the static root keys. Methods that return a RegistryKey leave closing
 * it to the caller. Most failures are rethrown as a plain Exception that keeps the original
 * message and inner exception, but OpenKey turns failures into null.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace GALROVIA.Registry
{
    public class IO
    {
        #region Registry Roots
        
        /// <summary>
        /// Its values only select a hive in GetRoot(RegistryRoots); the numbers themselves are not
        /// used anywhere else.
        /// </summary>
        public enum RegistryRoots
        {
            /// <summary>
            /// HKEY_LOCAL_MACHINE
            /// </summary>
            HKLM = 0,
            /// <summary>
            /// HKEY_CURRENT_USER
            /// </summary>
            HKCU = 1,
            /// <summary>
            /// HKEY_CLASSES_ROOT
            /// </summary>
            HKCR = 2,
            /// <summary>
            /// HKEY_USERS
            /// </summary>
            HKU = 3
        }
        #endregion

        #region Basics
        /// <summary>
        /// key is a full path such as "HKEY_CURRENT_USER\Software\App". Because null is passed as
        /// the default, the result is null when the value name is absent, and Registry.GetValue
        /// also returns null when the key itself is missing.
        /// </summary>
        public static object GetRegValue(string key, string name)
        {
            object o = null;
            try
            {
                o = Microsoft.Win32.Registry.GetValue(key, name, null);
            }
            catch (Exception ex)
            {
                o = null;
                throw new Exception(ex.Message, ex);
            }
            return o;
        }
        /// <summary>
        /// The value is stored as a string. Registry.SetValue creates any missing keys along the
        /// path before writing.
        /// </summary>
        public static void SetRegValue(string key, string name, string value)
        {
            try { Microsoft.Win32.Registry.SetValue(key, name, value); }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }
        }
        /// <summary>
        /// valueKind decides how the string is stored. If the text cannot be converted to that
        /// kind, SetValue throws, and that exception is wrapped like any other.
        /// </summary>
        public static void SetRegValue(string key, string name, string value, RegistryValueKind valueKind)
        {
            try { Microsoft.Win32.Registry.SetValue(key, name, value, valueKind); }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }
        }

        /// <summary>
        /// Ein Register-Key öffnen
        /// </summary>
        /// <param name="KeyRoot">Registry-Root</param>
        /// <param name="subkey">Subkey</param>
        /// <returns>~.RegistryKey</returns>
        public static RegistryKey OpenKey(RegistryRoots KeyRoot, string subkey)
        {
            RegistryKey regKey = GetRoot(KeyRoot);
            try
            {
                // Opened writable, so the caller can change the key and must close it. Any
                // exception becomes null, including the one thrown when an undefined enum value
                // makes GetRoot return null.
                regKey = regKey.OpenSubKey(subkey, true);
            }
            catch (Exception)
            {
                regKey = null;
            }

            return regKey;

        }
        public static bool IsNameExists(string key, string name)
        {
            bool result = false;
            object o = null;
            // There is no try here, so exceptions from GetValue, for example from an unknown hive
            // name, reach the caller unwrapped. A null result covers both a missing name and a
            // missing key, so false does not tell them apart.
            o = Microsoft.Win32.Registry.GetValue(key, name, null);
            if (o == null)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Gibt an, ob ein Rgister-Key existiert
        /// </summary>
        /// <param name="KeyRoot">Registry-Root</param>
        /// <param name="subkey">Subkey</param>
        public static bool IsKeyExists(RegistryRoots KeyRoot, string subkey)
        {
            bool result = false;
            // Only the opened key's null state is used, so it is closed again.
            RegistryKey r = OpenKey(KeyRoot, subkey);
            // OpenKey opens for writing and maps exceptions to null. An existing key that refuses
            // write access is therefore also reported as false.
            if (r == null)
            {
                result = false;
            }
            else
            {
                r.Close();
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Gibt an, ob ein Rgister-Key existiert
        /// </summary>
        /// <param name="key">Registry-Root + Subkey</param>
        public static bool IsKeyExists(string key)
        {
            bool result = false;
            // Takes the text before the first backslash as the root name; with no backslash
            // IndexOf returns -1 and Substring throws. The rest is opened read-only below that
            // root, so the answer is whether the subkey itself exists.
            string root = key.Substring(0, key.IndexOf(@"\", 0));
            RegistryKey r = GetRoot(root);
            // An unknown root name gives null, so nothing is opened and the method returns false.
            // Unlike the enum overload, this path opens the subkey read-only.
            if (r != null)
            {
                r = r.OpenSubKey(key.Substring(root.Length + 1));
            }
            if (r == null)
            {
                result = false;
            }
            else
            {
                r.Close();
                result = true;
            }
            return result;

        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Ein Register-Root erstellen
        /// </summary>
        /// <param name="key">Registry-Root</param>
        /// <returns>~.RegistryKey</returns>
        private static RegistryKey GetRoot(string key)
        {
            // Only the four full hive names match, in any letter case. Short forms such as "HKCU"
            // give null. The keys returned are the shared static root instances.
            RegistryKey regKey = null;
            if (key.ToUpper() == "HKEY_CLASSES_ROOT")
            {
                regKey = Microsoft.Win32.Registry.ClassesRoot;
            }
            else if (key.ToUpper() == "HKEY_LOCAL_MACHINE")
            {
                regKey = Microsoft.Win32.Registry.LocalMachine;
            }
            else if (key.ToUpper() == "HKEY_CURRENT_USER")
            {
                regKey = Microsoft.Win32.Registry.CurrentUser;
            }
            else if (key.ToUpper() == "HKEY_USERS")
            {
                regKey = Microsoft.Win32.Registry.Users;
            }
            return regKey;
        }
        /// <summary>
        /// Ein Register-Root erstellen
        /// </summary>
        /// <param name="rr">KeyType</param>
        /// <returns>~.RegistryKey</returns>
        private static RegistryKey GetRoot(RegistryRoots rr)
        {
            // An integer cast to RegistryRoots that is not one of the four defined values falls
            // through and returns null.
            RegistryKey regKey = null;
            if (rr == RegistryRoots.HKCR)
            {
                regKey = Microsoft.Win32.Registry.ClassesRoot;
            }
            else if (rr == RegistryRoots.HKLM)
            {
                regKey = Microsoft.Win32.Registry.LocalMachine;
            }
            else if (rr == RegistryRoots.HKCU)
            {
                regKey = Microsoft.Win32.Registry.CurrentUser;
            }
            else if (rr == RegistryRoots.HKU)
            {
                regKey = Microsoft.Win32.Registry.Users;
            }
            return regKey;
        }
        #endregion

        #region Creation
        /// <summary>
        /// Neuen Registry-Key in Sub_Key erstellen
        /// </summary>
        /// <param name="KeyRoot">Registry-Root</param>
        /// <param name="sub_key">Subkey, der erstellt werden soll</param>
        /// <param name="new_key">In diesem Key wird Sub_Key erstellt werden</param>
        /// <returns>~.RegistryKey</returns>
        public static RegistryKey CreateKey(RegistryRoots KeyRoot, string sub_key, string new_key)
        {
            RegistryKey regKey = GetRoot(KeyRoot);
            // The parent must be opened writable, because CreateSubKey on a read-only key fails.
            RegistryKey parent = regKey.OpenSubKey(sub_key, true);

            if (parent != null)
            {
                // CreateSubKey opens the key if it already exists, so calling this twice is
                // harmless. For example, HKCU, "Software", "App" yields HKCU\Software\App. Only
                // the parent is closed here; the returned key belongs to the caller.
                regKey = parent.CreateSubKey(new_key);
                parent.Close();
            }
            else
                throw new Exception("Key \"" + sub_key + "\" does not exists");

            return regKey;
        }
        #endregion

        #region Deletion
        /// <summary>
        /// Einen Wert löschen
        /// </summary>
        /// <param name="KeyRoot">Registry-Root</param>
        /// <param name="sub_key">Subkey</param>
        /// <param name="name">Wertname</param>
        public static void DeleteValue(RegistryRoots KeyRoot, string sub_key, string name)
        {
            RegistryKey regKey = GetRoot(KeyRoot);
            regKey = regKey.OpenSubKey(sub_key, true);

            if (regKey != null)
            {
                try
                {
                    // false makes a missing value name a silent no-op. The finally block closes
                    // the key whether or not the delete succeeds.
                    regKey.DeleteValue(name, false);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    regKey.Close();
                }
            }
            else
            {
                throw new Exception("Key \"" + sub_key + "\" does not exists");
            }
        }
        #endregion


        /// <summary>
        /// Returns all subkeys of a key
        /// </summary>
        /// <param name="KeyRoot">REgistry Root</param>
        /// <param name="key">Key to get subkeys of</param>
        /// <returns>ArrayList containing subkeys</returns>
        public static ArrayList GetSubKeys(RegistryRoots KeyRoot,string key )
        {
            ArrayList subKeys = new ArrayList ( );

            try
            {
                RegistryKey regKey = GetRoot(KeyRoot);
                // Opened read-only. If the key is missing, OpenSubKey returns null, the
                // GetSubKeyNames call below throws NullReferenceException, and the general catch
                // handles it.
                regKey = regKey.OpenSubKey(key);
                
                foreach (string skey in regKey.GetSubKeyNames())
                {
                    // On Windows, Path.Combine joins with a backslash, so key "Software" and skey
                    // "App" give "Software\App". Each entry is therefore a path relative to the
                    // hive and can be passed back as key with the same KeyRoot. A key with no
                    // subkeys yields an empty list.
                    subKeys.Add(System.IO.Path.Combine(key , skey));
                };
                regKey.Close();
            
            }
            catch (ArgumentNullException)
            {
                throw new Exception("Key \"" + key + "\" does not exists");
            }
            catch (Exception ex)
            {
                // The key path is added to the message, and the original exception is kept as the
                // inner exception.
                throw new Exception("An error occured while opening key \"" + key + "\".", ex);
            }

            return subKeys;
        }
    }
}
