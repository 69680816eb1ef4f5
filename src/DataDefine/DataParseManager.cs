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
            List<SenceDataModle> list = parseTable<SenceDataModle>(url, file);
            if (list != null)
            {
                list_sencedata = list;
            }
            return list;
        }

        public List<ToolsDoorDataModle> loadToolsDoorData(string url, string file)
        {
            List<ToolsDoorDataModle> list = parseTable<ToolsDoorDataModle>(url, file);
            if (list != null)
            {
                list_toolsdoordata = list;
            }
            return list;
        }

        public List<RolePropertyConfigData> loadRolePropertyConfigData(string url, string file)
        {
            List<RolePropertyConfigData> list = parseTable<RolePropertyConfigData>(url, file);
            if (list != null)
            {
                list_rolepropertyconfigdata = list;
            }
            return list;
        }

        public List<ActionConfigData> loadActionConfigData(string url, string file)
        {
            List<ActionConfigData> list = parseTable<ActionConfigData>(url, file);
            if (list != null)
            {
                list_actionconfigdata = list;
            }
            return list;
        }

        public List<SkillConfigData> loadSkillConfigData(string url, string file)
        {
            List<SkillConfigData> list = parseTable<SkillConfigData>(url, file);
            if (list != null)
            {
                list_skillconfigdata = list;
            }
            return list;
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
        /// The rows of the table url + file; null when it can't be loaded or parsed.
        /// </summary>
        private static List<T> parseTable<T>(string url, string file)
        {
            try
            {
                return JsonToClass<List<T>>.toClass(url, file);
            }
            catch (Exception e)
            {
                Debug.LogError("DataParseManager:: parseTable (" + url + file + ") error: " + e.Message);
                return null;
            }
        }
    }
}
