namespace DataDefine
{
    /// <summary>
    /// One row of a room's scene table. Nothing of it is read yet; LitJson skips its members.
    /// </summary>
    public class SenceDataModle
    {
    }

    /// <summary>
    /// One row of the TABLE_TOOLS_DOOR table.
    /// </summary>
    public class ToolsDoorDataModle
    {
        public int id;
    }

    /// <summary>
    /// One row of the TABLE_ROLEPROPERTY table.
    /// </summary>
    public class RolePropertyConfigData
    {
        public int id;
    }

    /// <summary>
    /// One row of the TABLE_ACTION table. Nothing of it is read yet.
    /// </summary>
    public class ActionConfigData
    {
    }

    /// <summary>
    /// One row of the TABLE_SKILL table.
    /// </summary>
    public class SkillConfigData
    {
        public int id;
    }
}
