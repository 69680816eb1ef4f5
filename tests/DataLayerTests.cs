/*
 * Checks the game data singletons on the sample config and tables: loading one level from the
 * config XML, loading a room's tables, finding rows from script strings such as "door$2$open", and
 * what is left after failed loads, clearing and purging. Every test reads and changes process-wide
 * singletons, so the constructor and Dispose both call Reset, and each test starts and ends with
 * no loaded data and a fresh manager instance. Capture swaps Console.Out so a test can read what a
 * call logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataDefine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The data layer on the sample config and tables copied from example/Resources.
    /// </summary>
    public class DataLayerTests : IDisposable
    {
        private const string Url = "Data/";
        private const string Config = "Config/u3dconfig";

        public DataLayerTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test and
            // Dispose runs after it.
            Reset();
        }

        public void Dispose()
        {
            Reset();
        }

        private static void Reset()
        {
            // Clears the current instance's lists first, then drops the instance, so the next
            // getInstance call builds a new one (checked by the NotSame assert below).
            AllGameDataManager.getInstance().ClearAllGameData();
            AllGameDataManager.PurgeDataManager();
        }

        private static string Capture(Action action)
        {
            // Console.Out is restored in the finally block even if the action throws, so a failing
            // call cannot leave later tests writing into this StringWriter.
            TextWriter old = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return log.ToString();
        }

        [Fact]
        public void LoadsLevelAndRoomAndFindsScriptRows()
        {
            AllGameDataManager data = AllGameDataManager.getInstance();
            // Level 1 of the sample config enters room 101, and room 102 names its own table file.
            Assert.True(data.LoadU3DConfigXML(Url, Config, 1));
            Assert.Equal(101, U3DConfigInfo.getInstance().levelInfo.enter_room_id);
            Assert.Equal("room_102", data.getRoomXmlWithID(102).roomtablefile);

            // Fills the scene list and the lookups from room 101's tables.
            data.LoadGameDataFromDataTable(101);
            Assert.Equal(2, data.getSenceDataList().Count);
            // The id inside the script string picks the row: "door$2$open" gives the door with id
            // 2, and the same string given to the role lookup gives null rather than a role.
            Assert.Equal(2, data.getToolsDoorDataModleFromSenceDataScript("door$2$open").id);
            Assert.Equal(11, data.getRolePropertyConfigDataFromSenceDataScript("role$11$talk").id);
            Assert.Null(data.getRolePropertyConfigDataFromSenceDataScript("door$2$open"));
            Assert.Equal(21, data.getSkillConfigDataFromRoleRolePropertySkillList(21).id);
            Assert.Single(DataParseManager.getInstance().list_actionconfigdata);

            // Clearing empties the lists and lookups but keeps this instance; purging is what
            // replaces it, and the new one has debug_level_id back at 0.
            data.ClearAllGameData();
            Assert.Empty(data.getSenceDataList());
            Assert.Empty(data.getToolsDoorDataList());
            Assert.Null(data.getRolePropertyWithID(11));

            AllGameDataManager.PurgeDataManager();
            AllGameDataManager fresh = AllGameDataManager.getInstance();
            Assert.NotSame(data, fresh);
            Assert.Equal(0, fresh.debug_level_id);
        }

        [Fact]
        public void AbsentLevelOrConfig_ReturnsFalseAndLoadsNothing()
        {
            AllGameDataManager data = AllGameDataManager.getInstance();
            Assert.True(data.LoadU3DConfigXML(Url, Config, 1));
            // Level 9 is not in the config, so the call returns false and also nulls the level,
            // room and other-table info loaded by the earlier call.
            Assert.False(data.LoadU3DConfigXML(Url, Config, 9));
            Assert.Null(U3DConfigInfo.getInstance().levelInfo);
            Assert.Null(U3DConfigInfo.getInstance().list_roominfo);
            Assert.Null(U3DConfigInfo.getInstance().list_otherstableinfo);
            Assert.False(data.LoadU3DConfigXML(Url, "Config/absent", 1));

            // With no level info, loading a room only logs "data null" and leaves the scene list
            // empty.
            string log = Capture(() => data.LoadGameDataFromDataTable(101));
            Assert.Contains("data null", log);
            Assert.Empty(data.getSenceDataList());
        }

        [Fact]
        public void UnknownRoomOrMissingTable_LoadsNothingAndIsLogged()
        {
            AllGameDataManager data = AllGameDataManager.getInstance();
            Assert.True(data.LoadU3DConfigXML(Url, Config, 2));

            // Room 999 is not in level 2's room list, so nothing is loaded and the room id is
            // logged.
            string log = Capture(() => data.LoadGameDataFromDataTable(999));
            Assert.Contains("room 999", log);
            Assert.Empty(data.getSenceDataList());

            // Room 201 is listed but its table file is absent; the file name is logged and no
            // scene rows load, yet the door list still holds its two rows.
            log = Capture(() => data.LoadGameDataFromDataTable(201));
            Assert.Contains("room_201", log);
            Assert.Empty(data.getSenceDataList());
            Assert.Equal(2, data.getToolsDoorDataList().Count);

            DataParseManager tables = DataParseManager.getInstance();
            // Both a missing table and a file that is not a skill table give null and add nothing
            // to the skill list.
            Assert.Null(tables.loadSkillConfigData(Url, "absent"));
            Assert.Null(tables.loadSkillConfigData("Config/", "u3dconfig"));
            Assert.Empty(tables.list_skillconfigdata);
        }

        [Fact]
        public void JsonToClassWithoutUrl_UsesDataParseManagerUrl()
        {
            // toClass with only a table name builds the path from the url set by initUrl.
            DataParseManager.getInstance().initUrl(Url);
            Assert.Equal(2, JsonToClass<List<ToolsDoorDataModle>>.toClass("tools_door").Count);
        }
    }
}
