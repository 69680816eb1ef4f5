/*
 * Acts as a single shared entry point for the game's table data, storing the data URL and passing
 * loading and lookup work to the DataParseManager and U3DConfigInfo singletons. Call
 * LoadU3DConfigXML first, because it records the JSON URL and parses the level config that lists
 * the rooms and the other tables. LoadGameDataFromDataTable then loads one room's scene table and
 * every listed tools-door, role-property, action and skill table into DataParseManager's lists.
 * The getters search those lists afterwards, and ClearAllGameData empties them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DataDefine
{
    public class AllGameDataManager
    {
        public AllGameDataManager() {
            
        }

        /// <summary>
        /// Backing field for getInstance. Several lookup methods read this field rather than this,
        /// so getInstance must have run (and PurgeDataManager not since) before they are called.
        /// </summary>
        private static AllGameDataManager m_instance;

        /// <summary>
        /// Only written by LoadU3DConfigXML and LoadGameDataFromDataTable, so these hold the last
        /// level and room ids that were requested.
        /// </summary>
        public int debug_level_id = 0;
        public int debug_room_id = 0;

        ~AllGameDataManager() 
        {
        }

        /// <summary>
        /// Base location passed to every DataParseManager load call; stays empty until
        /// LoadU3DConfigXML sets it.
        /// </summary>
        private string m_jsonUrl = string.Empty;

        public  bool LoadU3DConfigXML(string jsonDataUrl, string filePath, int _level_id)
        {
            m_jsonUrl = jsonDataUrl;
            this.debug_level_id = _level_id;
            // DataParseManager is given the URL before the config is parsed, so later table loads
            // and this instance share the same base.
            DataParseManager.getInstance().initUrl(m_jsonUrl);
            // The result reports only whether the level config parsed; no game tables are loaded
            // here.
            return U3DConfigInfo.getInstance().loadAndParseConfigXML(filePath, _level_id);
        }

        /************************************************************************ 
        * FuncType: public
        * Description: 获取RoomXml信息
        * ParamType:
        *  - _xml_room_id        
        * Return:
        *      RoomXmlInfo *
        * ***********************************************************************/
        public RoomXmlInfo getRoomXmlWithID(int _xml_room_id)
        {
            return U3DConfigInfo.getInstance().getXMLRoomInfoWithID(_xml_room_id);
        }

        /// <summary>
        /// Needs a successful LoadU3DConfigXML first; failures are logged and never raised, so
        /// callers get no signal.
        /// </summary>
        public void LoadGameDataFromDataTable(int _room_id)
        {
            this.debug_room_id = _room_id;

            // Stops early if the level config has not been parsed, leaving any previously loaded
            // lists untouched.
            if (U3DConfigInfo.getInstance().levelInfo == null 
                || U3DConfigInfo.getInstance().list_roominfo == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataFromDataTable is error:(data null)!!!");
                return;
            }


            LoadGameDataWithSences(_room_id);

            // Walks the table list from the end. Each loader clears its list before loading, so
            // when two entries share a type the lower-index one wins. For example, tools-door
            // entries at indexes 3 and 0 load 3 first, then 0 replaces it. Entries of any other
            // type are skipped.
            int i = U3DConfigInfo.getInstance().list_otherstableinfo.Count; 
            while ((--i)>= 0) {
                OtherstableInfo table_info = U3DConfigInfo.getInstance().list_otherstableinfo[i];
                if (table_info.tabletype.Equals(JsonDataType.TABLE_TOOLS_DOOR)) {
                    LoadGameDataWithToolsDoor(table_info.tablefile);
                } 
                else if (table_info.tabletype.Equals(JsonDataType.TABLE_ROLEPROPERTY)) {
                    LoadGameDataWithRoleProperty(table_info.tablefile);
                }
                else if (table_info.tabletype.Equals(JsonDataType.TABLE_ACTION)) {
                    LoadGameDataWithAction(table_info.tablefile);
                }
                else if (table_info.tabletype.Equals(JsonDataType.TABLE_SKILL)) {
                    LoadGameDataWithSkill(table_info.tablefile);
                }
                
            }

        }


        /// <summary>
        /// Empties all five data lists but keeps m_jsonUrl and the parsed config, so a later
        /// LoadGameDataFromDataTable can reload without re-parsing.
        /// </summary>
        public void ClearAllGameData()
        {
            DataParseManager.getInstance().clearSenceDataList();
            DataParseManager.getInstance().clearToolsDoorDataList();
            DataParseManager.getInstance().clearRolePropertyConfigDataList();
            DataParseManager.getInstance().clearActionConfigDataList();
            DataParseManager.getInstance().clearSkillConfigDataList();
        }


        /// <summary>
        /// The script is '$'-separated and its second field is the id, so "a$12" looks up role
        /// property 12. A script without '$' throws IndexOutOfRangeException, and a non-numeric
        /// field throws FormatException.
        /// </summary>
        public RolePropertyConfigData getRolePropertyConfigDataFromSenceDataScript(string _script)
        {
            string[] temp_script_arr = _script.Split('$');
            int rp_id = int.Parse(temp_script_arr[1]);

            RolePropertyConfigData rp_data = m_instance.getRolePropertyWithID(rp_id);
            if (rp_data == null) {
                Debug.Log("AllGameDataManager:: getRolePropertyConfigDataFromSenceScript ( " + _script + ") error!!!");
                return null;
            }

            return rp_data;
        }

        public ToolsDoorDataModle getToolsDoorDataModleFromSenceDataScript(string _script)
        {
            string[] temp_script_arr = _script.Split('$');
            int td_id = int.Parse(temp_script_arr[1]);

            ToolsDoorDataModle td_data = m_instance.getToolsDoorDataModleWithID(td_id);
            if (td_data == null) {
                Debug.Log("AllGameDataManager:: getToolsDoorDataModleFromSenceScript (" + _script + ") error");
                return null;
            }

            return td_data;
        }


        /// <summary>
        /// Looks the id up in the role-property table; a missing id yields null.
        /// </summary>
        public RolePropertyConfigData getRolePropertyConfigDataFromActionSkillList(int _skill_list_id)
        {
            RolePropertyConfigData rp_data = m_instance.getRolePropertyWithID(_skill_list_id);
            if (rp_data == null) {
                return null;
            }

            return rp_data;
        }

        /// <summary>
        /// Thin wrapper over getSkillConfigDataWithID through the static instance.
        /// </summary>
        public SkillConfigData getSkillConfigDataFromRoleRolePropertySkillList(int _skill_list_id)
        {
            return m_instance.getSkillConfigDataWithID(_skill_list_id);
        }


        #region
        private void LoadGameDataWithSences(int _room_id)
        {

            RoomXmlInfo roomXmlInfo = null;
            // No break in this loop, so with duplicate room ids the match at the lowest index is
            // kept. Ids [5, 7, 5] searched for 5 end on index 0.
            int i = U3DConfigInfo.getInstance().list_roominfo.Count;
            while ((--i) >= 0) {
                if (U3DConfigInfo.getInstance().list_roominfo[i].id == _room_id) {
                    roomXmlInfo = U3DConfigInfo.getInstance().list_roominfo[i];
                }
            }

            if (roomXmlInfo == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithSences (room " + _room_id + ") error!!!");
                return;
            }

            string json_filename = roomXmlInfo.roomtablefile;
            // The previous room's scene data is cleared before the load, so this room's data
            // replaces it rather than being appended.
            DataParseManager.getInstance().clearSenceDataList();
            List<SenceDataModle> list_sd = DataParseManager.getInstance().loadSenceData(m_jsonUrl, json_filename);
            roomXmlInfo = null;

            // Failure is only logged and the method returns the same way as on success.
            if (list_sd == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithSences (" + json_filename + ") error!!!");
                return;
            }
            
        }

        public List<SenceDataModle> getSenceDataList()
        {
            return DataParseManager.getInstance().list_sencedata;
        }

        /// <summary>
        /// Indexes the scene list directly, so an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        public SenceDataModle getSenceData(int index)
        {
            return DataParseManager.getInstance().list_sencedata[index];
        }

        private void LoadGameDataWithToolsDoor(string _tablefile)
        {
            DataParseManager.getInstance().clearToolsDoorDataList();
            List<ToolsDoorDataModle> list_td = DataParseManager.getInstance().loadToolsDoorData(m_jsonUrl, _tablefile);

            if (list_td == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithSences ( " + _tablefile + " ) error!!!");
                return;
            }

        }

        public List<ToolsDoorDataModle> getToolsDoorDataList()
        {
            return DataParseManager.getInstance().list_toolsdoordata;
        }

        /// <summary>
        /// Linear scan from the end. With duplicate ids the entry at the highest index is returned,
        /// and an empty list or missing id gives null. getRolePropertyWithID and
        /// getSkillConfigDataWithID search the same way.
        /// </summary>
        public ToolsDoorDataModle getToolsDoorDataModleWithID(int _id)
        {
            List<ToolsDoorDataModle> list_td = DataParseManager.getInstance().list_toolsdoordata;
            int j = list_td.Count;
            while ((--j) >= 0) {
                if (list_td[j].id == _id) {
                    return list_td[j];
                }
            }
            return null;
        }


        private void LoadGameDataWithRoleProperty(string _tablefile)
        {
            DataParseManager.getInstance().clearRolePropertyConfigDataList();
            List<RolePropertyConfigData> list_rp = DataParseManager.getInstance().loadRolePropertyConfigData(m_jsonUrl, _tablefile);

            if (list_rp == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithRoleProperty ( " + _tablefile + " ) error!!!");
                return;
            }
        }

        public RolePropertyConfigData getRolePropertyWithID(int _id)
        {
            List<RolePropertyConfigData> list_rp = DataParseManager.getInstance().list_rolepropertyconfigdata;
            int j = list_rp.Count;
            while ((--j) >= 0) {
                if (list_rp[j].id == _id) {
                    return list_rp[j];
                }
            }
            return null;
        }

        /// <summary>
        /// Same clear-then-load pattern as the other table loaders; the extra log lines only trace
        /// progress.
        /// </summary>
        private void LoadGameDataWithAction(string _tablefile)
        {
            Debug.Log("Load && Parse table: " + _tablefile);
            DataParseManager.getInstance().clearActionConfigDataList();
            List<ActionConfigData> list_ac = DataParseManager.getInstance().loadActionConfigData(m_jsonUrl, _tablefile);
            if (list_ac == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithAction ( " + _tablefile + " ) error!!!");
                return;
            }
            Debug.Log("AllGameDataManager:: LoadGameDataWithAction sucess!!!");
        }

        private void LoadGameDataWithSkill(string _tablefile)
        {
            Debug.Log("Load && Parse table: " + _tablefile);
            DataParseManager.getInstance().clearSkillConfigDataList();
            List<SkillConfigData> list_sc = DataParseManager.getInstance().loadSkillConfigData(m_jsonUrl, _tablefile);
            if (list_sc == null) {
                Debug.LogError("AllGameDataManager:: LoadGameDataWithSkill ( " + _tablefile + " ) error!!!");
                return;
            }
            Debug.Log("AllGameDataManager:: LoadGameDataWithSkill sucess!!!");
        }

        public SkillConfigData getSkillConfigDataWithID(int _id)
        {
            List<SkillConfigData> list_sc = DataParseManager.getInstance().list_skillconfigdata;
            int j = list_sc.Count;
            while ((--j) >= 0) {
                if (list_sc[j].id == _id) {
                    return list_sc[j];
                }
            }
            return null;
        }

        #endregion


        /// <summary>
        /// Creates the instance lazily on first call; later calls return the same object until
        /// PurgeDataManager resets it.
        /// </summary>
        public static AllGameDataManager getInstance()
        {
            if (m_instance == null) {
                m_instance = new AllGameDataManager();

                if (m_instance != null) {
                    return m_instance;
                }else {
                    Debug.LogError(" LoadAllGameData:: getInstance error !!!");
                    return null;
                }

            }else {
                return m_instance;
            }
        }

        /// <summary>
        /// Only drops the static reference. The lists held by DataParseManager stay filled, so use
        /// ClearAllGameData to release them. The next getInstance starts with an empty URL and
        /// debug ids of 0.
        /// </summary>
        public static void PurgeDataManager()
        {
            if (m_instance != null){
                m_instance = null;
            }
        }

    }
}
