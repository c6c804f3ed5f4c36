/*
 * Reads and writes the executable's appSettings through DesUtil under one fixed key, so values
 * written here read back.
 */
using System;
using System.Configuration;

namespace tts.Utils
{
    class UserInfo
    {

        public static string GetSettingString(string settingName)
        {
            try
            {
                string _settingString = ConfigurationManager.AppSettings[settingName];
                // A missing key, an empty value or any exception during decryption all yield an
                // empty string, so callers cannot tell them apart.
                if(_settingString == null)
                {
                    return "";
                }
                if ("" == _settingString)
                {
                    return "";
                }
                return DesUtil.Decrypt(_settingString, "CHANGEME");
            }
            catch (Exception e)
            {
                return "";
            }
        }


        public static void UpdateSettingString(string settingName, string valueName)
        {
            var cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing an existing entry first leaves the key holding only the new encrypted
            // value.
            if (ConfigurationManager.AppSettings[settingName] != null)
                cfa.AppSettings.Settings.Remove(settingName);
            cfa.AppSettings.Settings.Add(settingName, DesUtil.Encrypt(valueName, "CHANGEME"));
            cfa.Save(ConfigurationSaveMode.Modified);
            // Refreshing drops the cached section so the next read sees the saved value.
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
