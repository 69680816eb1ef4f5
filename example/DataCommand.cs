/*
 * Loads one level's config and one room's tables through the AllGameDataManager singleton and
 * prints what came back. Run reads the level, its rooms and its other tables from the shared
 * U3DConfigInfo. It then reads the room's row counts from AllGameDataManager and the shared
 * DataParseManager, and looks up each remaining word as a script. What it prints therefore depends
 * on what the earlier loads left in those singletons.
 */
using System;
using DataDefine;

/// <summary>
/// The console command <c>data &lt;jsonUrl&gt; &lt;configPath&gt; &lt;levelId&gt; &lt;roomId&gt; [script ...]</c>:
/// loads the config, a level and a room through AllGameDataManager, as a game's code would,
/// and prints what was loaded and what each '$' script looks up. args are the words after "data".
/// </summary>
public static class DataCommand
{
    public static void Run(string[] args)
    {
        // Four words are required and any beyond the fourth are scripts, so "data u c 1 2" loads
        // and prints but looks up nothing.
        if (args.Length < 4)
        {
            Console.WriteLine("usage: data <jsonUrl> <configPath> <levelId> <roomId> [script ...]");
            return;
        }
        string json_url = args[0];
        string config_path = args[1];
        // int.Parse throws FormatException on a non-number, which Program.Do catches and prints as
        // "cannot: ...".
        int level_id = int.Parse(args[2]);
        int room_id = int.Parse(args[3]);

        AllGameDataManager data = AllGameDataManager.getInstance();
        // The result is only printed; the room tables and script lookups below run whether or not
        // the config loaded.
        bool loaded = data.LoadU3DConfigXML(json_url, config_path, level_id);
        Console.WriteLine("config " + config_path + " level " + level_id + ": " + (loaded ? "loaded" : "not loaded"));

        U3DConfigInfo config = U3DConfigInfo.getInstance();
        // levelInfo is null when no level was parsed, and the room and table lists are set
        // together with it, so this check also keeps the loops off null lists.
        if (config.levelInfo != null)
        {
            Console.WriteLine("level " + config.levelInfo.id + " \"" + config.levelInfo.description + "\" enter room " + config.levelInfo.enter_room_id);
            foreach (RoomXmlInfo room_info in config.list_roominfo)
            {
                Console.WriteLine("room " + room_info.id + ": " + room_info.roomtablefile);
            }
            foreach (OtherstableInfo table_info in config.list_otherstableinfo)
            {
                Console.WriteLine("table " + table_info.tableid + " " + table_info.tabletype + ": " + table_info.tablefile);
            }
        }

        data.LoadGameDataFromDataTable(room_id);
        DataParseManager tables = DataParseManager.getInstance();
        Console.WriteLine("room " + room_id + " rows: scenes " + data.getSenceDataList().Count
            + ", tools doors " + data.getToolsDoorDataList().Count
            + ", role properties " + tables.list_rolepropertyconfigdata.Count
            + ", actions " + tables.list_actionconfigdata.Count
            + ", skills " + tables.list_skillconfigdata.Count);

        for (int i = 4; i < args.Length; i++)
        {
            string script = args[i];
            // Each script has its own try, so one that throws prints only its exception's type
            // name and the next script still runs.
            try
            {
                ToolsDoorDataModle door = data.getToolsDoorDataModleFromSenceDataScript(script);
                RolePropertyConfigData role = data.getRolePropertyConfigDataFromSenceDataScript(script);
                Console.WriteLine("script " + script + ": tools door " + (door != null ? door.id.ToString() : "none")
                    + ", role property " + (role != null ? role.id.ToString() : "none"));
            }
            catch (Exception e)
            {
                Console.WriteLine("script " + script + ": " + e.GetType().Name);
            }
        }
    }
}
