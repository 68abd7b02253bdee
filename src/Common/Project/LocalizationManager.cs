/*
 * Resolves display text for keys from the "string" table, mapping each row's string_id column to
 * the column named by the current language's code. Strings load lazily on the first GetString call
 * and reload whenever the language property is set to a different value. GetString also expands
 * composite keys: each {key} part is looked up and each [literal] part is copied as is.
 */
using System;
using System.Collections.Generic;
using Common.Base;
using Common.Project;
using Common.Table;
using UnityEngine;

namespace Common.Project
{
   public class LocalizationManager : Singleton<LocalizationManager>
   {
     /// <summary>
     /// Starts from the device language, so until language is set, lookups read the column this
     /// value maps to.
     /// </summary>
     private SystemLanguage mLanguage = Application.systemLanguage;
     private Dictionary<string, string> mLocalizationStrings;

     #region Public Methods

     public SystemLanguage language
     {
         set {
             // Reloading only on a real change avoids parsing the table again when the same
             // language is assigned.
             if (mLanguage != value) {
                 mLanguage = value;
                 this.InitStrings();
             }
         }
         get { return mLanguage; }
     }

     public string GetString( string key )
     {
       if (mLocalizationStrings == null) {
           this.InitStrings();
       }
       string value = string.Empty;
       string sKey = key;
       char[] sCharArray = new char[] { '{', '[' };
       // For "{a}[-]{b}" the loop appends the text for a, then "-", then the text for b.
       // Characters outside the markers are not copied into the result.
       int nBegin = sKey.IndexOfAny(sCharArray);
       int nEnd = 0;
       while (nBegin >= 0) {
           if (sKey[nBegin] == '{') {
               nEnd = sKey.IndexOf('}');
               string subKey = sKey.Substring(nBegin + 1, nEnd - nBegin - 1);
               value += GetString(subKey);
           } else if (sKey[nBegin] == '[') {
               nEnd = sKey.IndexOf(']');
               string subKey = sKey.Substring(nBegin + 1, nEnd - nBegin - 1);
               value += subKey;
           }
           sKey = sKey.Substring(nEnd + 1);
           nBegin = sKey.IndexOfAny(sCharArray);
       }
       // An empty result, from a plain key or from markers that produce nothing, falls through to
       // a direct lookup of the whole key.
       if (value.Length > 0) {
           return value;
       }
       if (mLocalizationStrings.ContainsKey(key)) {
           return mLocalizationStrings[key];
       }
       // A missing key is logged and the key itself is returned as the text.
       GLogger.LogError("string", "No string of " + key + " for " + GetLanguageName());
       return key;
     }
     #endregion // Public Methods

     #region Private Methods
     public LocalizationManager()
     {
     }
     private bool InitStrings()
     {
         string language = this.GetLanguageName();
         mLocalizationStrings = new Dictionary<string, string>();

         TableDataManager tblMgr = TableDataManager.GetInstance();
         tblMgr.LoadTable("string", "Tables/string");
         TableData tblData = tblMgr.GetTable("string");
         List<int> IDs = tblData.GetIDList();
         foreach (int ID in IDs) {
             mLocalizationStrings[tblData.GetString(ID, "string_id")] = tblData.GetString(ID, language);
         }
         // The table is only needed to fill the dictionary, so it is removed from the manager once
         // its strings are copied.
         tblMgr.DeleteTable("string");
         return true;
     }

     private void Update()
     {
     }

     /// <summary>
     /// Maps the language to its table column name; any language not listed falls back to the
     /// English column.
     /// </summary>
     private string GetLanguageName()
     {
         switch (mLanguage)
         {
             case SystemLanguage.English:
                 return "en";
             case SystemLanguage.Chinese:
             case SystemLanguage.ChineseSimplified:
                 return "zh";
            case SystemLanguage.ChineseTraditional:
                return "zh_tw";
             case SystemLanguage.French:
                 return "fr";
             case SystemLanguage.German:
                 return "de";
             case SystemLanguage.Russian:
                 return "ru";
             case SystemLanguage.Japanese:
                 return "ja";
             case SystemLanguage.Korean:
                 return "ko";
             case SystemLanguage.Spanish:
                 return "es";
             case SystemLanguage.Portuguese:
                 return "pt";
             default:
                 return "en";
         }
     }
     #endregion // Private Methods
   }
}
