using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

namespace DataDefine
{
    /// <summary>
    /// One room of a level in the XML config: its id and the JSON table of its scenes.
    /// </summary>
    public class RoomXmlInfo
    {
        public int id = 0;
        public string roomtablefile;
    }

    /// <summary>
    /// The parsed XML config of one level. The config reads
    /// <c>&lt;config&gt;&lt;level id description enter_room_id&gt;&lt;room id roomtablefile/&gt;
    /// &lt;otherstable tableid tabletype tablefile/&gt;&lt;/level&gt;&lt;/config&gt;</c>; the attribute
    /// names are the field names of LevelInfo, RoomXmlInfo and OtherstableInfo.
    /// </summary>
    public class U3DConfigInfo
    {
        private static U3DConfigInfo m_instance;

        public LevelInfo levelInfo;
        public List<RoomXmlInfo> list_roominfo;
        public List<OtherstableInfo> list_otherstableinfo;

        public static U3DConfigInfo getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new U3DConfigInfo();
            }
            return m_instance;
        }

        /// <summary>
        /// Loads the config as a TextAsset through Resources and keeps the level of that id with
        /// its rooms and other tables. Each call starts afresh: when the config can't be loaded or
        /// has no such level, levelInfo and the lists stay null and false is returned.
        /// </summary>
        public bool loadAndParseConfigXML(string filePath, int _level_id)
        {
            levelInfo = null;
            list_roominfo = null;
            list_otherstableinfo = null;

            TextAsset asset = Resources.Load(filePath) as TextAsset;
            if (asset == null)
            {
                Debug.LogError("U3DConfigInfo:: loadAndParseConfigXML (" + filePath + ") not found!!!");
                return false;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(asset.text);
            }
            catch (XmlException e)
            {
                Debug.LogError("U3DConfigInfo:: loadAndParseConfigXML (" + filePath + ") error: " + e.Message);
                return false;
            }

            // The first level with that id is the one kept.
            foreach (XmlElement level_element in doc.DocumentElement.SelectNodes("level"))
            {
                LevelInfo level_info = fillFromAttributes<LevelInfo>(level_element);
                if (level_info.id != _level_id)
                {
                    continue;
                }

                List<RoomXmlInfo> rooms = new List<RoomXmlInfo>();
                foreach (XmlElement room_element in level_element.SelectNodes("room"))
                {
                    rooms.Add(fillFromAttributes<RoomXmlInfo>(room_element));
                }

                List<OtherstableInfo> tables = new List<OtherstableInfo>();
                foreach (XmlElement table_element in level_element.SelectNodes("otherstable"))
                {
                    tables.Add(fillFromAttributes<OtherstableInfo>(table_element));
                }

                levelInfo = level_info;
                list_roominfo = rooms;
                list_otherstableinfo = tables;
                return true;
            }

            Debug.LogError("U3DConfigInfo:: loadAndParseConfigXML (" + filePath + ") has no level " + _level_id + "!!!");
            return false;
        }

        /// <summary>
        /// The first room of the parsed level with that id; null when there is none.
        /// </summary>
        public RoomXmlInfo getXMLRoomInfoWithID(int id)
        {
            foreach (RoomXmlInfo room_info in list_roominfo)
            {
                if (room_info.id == id)
                {
                    return room_info;
                }
            }
            return null;
        }

        /// <summary>
        /// A new T whose public fields are set from the element's attributes of the same name;
        /// a field without an attribute keeps its default.
        /// </summary>
        private static T fillFromAttributes<T>(XmlElement element) where T : new()
        {
            T info = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (element.HasAttribute(field.Name))
                {
                    object value = Convert.ChangeType(element.GetAttribute(field.Name), field.FieldType, CultureInfo.InvariantCulture);
                    field.SetValue(info, value);
                }
            }
            return info;
        }
    }
}
