using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataDefine
{
    /// <summary>
    /// Loads the JSON tables (each a JSON array of rows) through JsonToClass and keeps the last
    /// loaded rows of each kind. The lists are never null: they start empty and a clear empties them.
    /// </summary>
    public class DataParseManager
    {
        /// <summary>
        /// The base path of the tables, used by JsonToClass.toClass(file).
        /// </summary>
        public static string m_url;

        private static DataParseManager m_instance;

        public List<SenceDataModle> list_sencedata = new List<SenceDataModle>();
        public List<ToolsDoorDataModle> list_toolsdoordata = new List<ToolsDoorDataModle>();
        public List<RolePropertyConfigData> list_rolepropertyconfigdata = new List<RolePropertyConfigData>();
        public List<ActionConfigData> list_actionconfigdata = new List<ActionConfigData>();
        public List<SkillConfigData> list_skillconfigdata = new List<SkillConfigData>();

        public static DataParseManager getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new DataParseManager();
            }
            return m_instance;
        }

        public void initUrl(string url)
        {
            m_url = url;
        }

        public List<SenceDataModle> loadSenceData(string url, string file)
        {
            return parseTable(url, file, ref list_sencedata);
        }

        public List<ToolsDoorDataModle> loadToolsDoorData(string url, string file)
        {
            return parseTable(url, file, ref list_toolsdoordata);
        }

        public List<RolePropertyConfigData> loadRolePropertyConfigData(string url, string file)
        {
            return parseTable(url, file, ref list_rolepropertyconfigdata);
        }

        public List<ActionConfigData> loadActionConfigData(string url, string file)
        {
            return parseTable(url, file, ref list_actionconfigdata);
        }

        public List<SkillConfigData> loadSkillConfigData(string url, string file)
        {
            return parseTable(url, file, ref list_skillconfigdata);
        }

        public void clearSenceDataList()
        {
            list_sencedata.Clear();
        }

        public void clearToolsDoorDataList()
        {
            list_toolsdoordata.Clear();
        }

        public void clearRolePropertyConfigDataList()
        {
            list_rolepropertyconfigdata.Clear();
        }

        public void clearActionConfigDataList()
        {
            list_actionconfigdata.Clear();
        }

        public void clearSkillConfigDataList()
        {
            list_skillconfigdata.Clear();
        }

        /// <summary>
        /// The rows of the table url + file, kept in place of the list's rows; null when it can't
        /// be loaded or parsed, and the list stays as it was.
        /// </summary>
        private static List<T> parseTable<T>(string url, string file, ref List<T> kept)
        {
            try
            {
                List<T> list = JsonToClass<List<T>>.toClass(url, file);
                if (list != null)
                {
                    kept = list;
                }
                return list;
            }
            catch (Exception e)
            {
                Debug.LogError("DataParseManager:: parseTable (" + url + file + ") error: " + e.Message);
                return null;
            }
        }
    }
}
