/*
 * Tracks the player's roles. AllRole holds one PlayerDataComp per configured role row, BagRole
 * holds the roles recorded in local storage, and EquipRole is the owned role whose stored State is
 * true. The singleton runs Init on first access, which loads storage before building both
 * dictionaries. AddRole and UseRole change BagRole and EquipRole and write each change to the
 * local model.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LuaInterface;

public class RoleMgr
{
    public enum RoleType
    {
        Man = 1,
        Woman = 2,
    }
    public Dictionary<int, PlayerDataComp> AllRole;
    public Dictionary<int, PlayerDataComp> BagRole;
    public PlayerDataComp EquipRole;
    static RoleMgr m_Instance;
    /// <summary>
    /// Local storage model. Its Datas list is the source for BagRole and receives every ownership
    /// or equip change.
    /// </summary>
    StorageRoleModel LocalModel;

    public RoleMgr()
    {

    }

    public static RoleMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new RoleMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    public void Init()
    {
        LocalModel = LocalStorageMgr.Instance.GetLocalData<StorageRoleModel>(GoodsFactory.Types.TFire_Role);        

        InitAllRole();
        InitBagRole();
    }

    void InitAllRole()
    {
        AllRole = new Dictionary<int, PlayerDataComp>();
        string sql = "select * from " + PlayerAttr.tableName;
        List<PlayerAttr> roles = ConfigDataHelper.Query<PlayerAttr>(sql);

        for (int i = 0; i < roles.Count; i++)
        {
            PlayerDataComp role = new PlayerDataComp();
            role.SetConfigID(roles[i].id);
            AllRole.Add(roles[i].id, role);
        }
    }

    void InitBagRole()
    {
        BagRole = new Dictionary<int, PlayerDataComp>();

        // Dictionary.Add throws if storage lists the same role id twice. If several entries have
        // State set, the last one becomes EquipRole; if none do, EquipRole stays null.
        int length = LocalModel.Datas.Count;
        for (int i = 0; i < length; i++)
        {
            PlayerDataComp role = new PlayerDataComp();
            role.SetConfigID((int)LocalModel.Datas[i].RoleID);
            BagRole.Add((int)LocalModel.Datas[i].RoleID, role);

            //设置装备的角色
            if (LocalModel.Datas[i].State)
            {
                EquipRole = role;
            }
        }
    }

    /// <summary>
    /// 是否拥有角色
    /// </summary>
    /// <returns></returns>
    public bool HaveRole(int roleID)
    {
        return BagRole.ContainsKey(roleID);
    }

    public bool isEquipRole(int roleID)
    {
        // Compares the equipped role's configured id with roleID.
        return EquipRole.GetPlayerConfigAttr().id == roleID ? true : false;
    }

    /// <summary>
    /// 添加角色
    /// </summary>
    /// <returns></returns>
    public PlayerDataComp AddRole(int roleID)
    {
        if (!BagRole.ContainsKey(roleID))
        {
            // After AddLocalData, the last entry of Datas is read as the new role, and its RoleID
            // is what gets registered and returned.
            LocalModel.AddLocalData(roleID);

            PlayerDataComp role = new PlayerDataComp();
            role.SetConfigID((int)LocalModel.Datas[LocalModel.Datas.Count - 1].RoleID);
            BagRole.Add((int)LocalModel.Datas[LocalModel.Datas.Count - 1].RoleID, role);

            // 统计角色拥有数
            int levelID = 0;
            // The statistics call records the hero name, the id of the highest unlocked normal
            // level (0 if there is none) and the new owned count.
            if(LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                levelID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
            DataStatistics.StatisticsRoleChange(role.GetPlayerConfigAttr().heroName, levelID, BagRole.Count);

            return role; 
        }
        else
        {
            // A role that is already owned is only logged: nothing is stored and null is returned.
            Debugger.Log("已经拥有重复的角色:" + roleID);
            return null;
        }

    }

    /// <summary>
    /// 获取装备角色
    /// </summary>
    /// <returns></returns>
    public PlayerDataComp GetEquipRole()
    {
        return EquipRole;
    }

    /// <summary>
    /// 获取角色
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
    public PlayerDataComp GetRole(int roleID)
    {
        // Scans every configured role and compares its configured id rather than using the
        // dictionary key. Returns null when nothing matches.
        foreach (var item in AllRole)
        {
            if(item.Value.GetPlayerConfigAttr().id == roleID){
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Filters owned roles, while GetRoleByType filters every configured role. Both compare heroSex
    /// with the enum value, 1 for Man and 2 for Woman.
    /// </summary>
    public List<ActorDataComp> GetTotalRoleByType(RoleType roleType)
    { 
        List<ActorDataComp> roles = new List<ActorDataComp>();
        foreach (var item in BagRole)
        {
            if (item.Value.GetPlayerConfigAttr().heroSex == (int)roleType)
            {
                roles.Add(item.Value);
            }
        }
        return roles;
    }
    /// <summary>
    /// 获取角色
    /// </summary>
    /// <param name="roleType"></param>
    /// <returns></returns>
    public List<PlayerDataComp> GetRoleByType(RoleType roleType)
    {
        List<PlayerDataComp> roles = new List<PlayerDataComp>();
        foreach (var item in AllRole)
        {
            if (item.Value.GetPlayerConfigAttr().heroSex == (int)roleType)
            {
                roles.Add(item.Value);
            }
        }
        return roles;
    }

    /// <summary>
    /// 使用角色
    /// </summary>
    /// <param name="roleID"></param>
    public void UseRole(int roleID){
        // The indexer throws KeyNotFoundException if the role is not owned. The old role's stored
        // State is cleared before the new one is set, so the two are not both left marked.
        PlayerDataComp role = BagRole[roleID];

        if(EquipRole != null)
        {
            LocalModel.SetLocalData(EquipRole.GetConfigID(), false);           
        }
        
        EquipRole = role;
        LocalModel.SetLocalData(role.GetConfigID(), true);
    }

}
