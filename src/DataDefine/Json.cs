/*
 * Loads a JSON text asset through Unity Resources and maps it with LitJson onto a class, alongside
 * plain records for tables, sounds and levels. Each toClass call clears the static result shared
 * by that T, then CreateInitate loads and parses the asset into it. The one-argument overload uses
 * DataParseManager.m_url as the path prefix.
 */
using System;
using LitJson;
using UnityEngine;
namespace DataDefine
{
    //Json转换成Class

    public static class JsonToClass<T> where T : class
    {
        private static T target = null;
        private static void CreateInitate(string path , string file)
        {
            // Path and file are joined with no separator. If no asset matches, Resources.Load
            // returns null and reading text throws.
            TextAsset asset = (TextAsset)Resources.Load(path + file);
            target = JsonMapper.ToObject<T>(asset.text);
        }

		public static  T toClass(string path , string file)
        {
            if (target != null)
            {
                target = null;
            }
            CreateInitate(path, file);
            return target;
        }
        public static T toClass(string file)
        {
            return toClass(DataParseManager.m_url, file);
        }
    }

		//table数据类型字符串
public class JsonDataType
{
    public const string TABLE_TOOLS_DOOR = "TABLE_TOOLS_DOOR";
    public const string TABLE_ROLEPROPERTY = "TABLE_ROLEPROPERTY";
    public const string TABLE_ACTION = "TABLE_ACTION";
    public const string TABLE_SKILL = "TABLE_SKILL";

}

public class OtherstableInfo
{
        public Int32 tableid = 0;
        public string tabletype;
        public string tablefile;


}
    public class SoundInfo
    {
        public Int32 soundtableid = 0;
        public string soundtablefile;



    }

    public class LevelInfo
    {
        public Int32 id = 0;
        public string description;
        public Int32 enter_room_id = 0;
    }


}
