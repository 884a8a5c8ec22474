/*
 * Lazily created singleton that loads three StorageModel entries on first access. It then reads
 * and writes user id, nickname and VIP flag as strings, saving after each write.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class UserMgr
{
    #region singleton
    private static UserMgr m_Instance;
    public static UserMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new UserMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }
    #endregion
    private StorageModel uidModel;
    private StorageModel nameModel;
    private StorageModel vipModel;
    private void Init()
    {
        this.uidModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);
        this.nameModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NickName);
        this.vipModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_VIP);
    }
    public void SetVIP()
    {
        vipModel.SaveValue = "VIP";
        vipModel.Save();
        TaskMgr.Instance.BuyVipGift();
    }

    /// <summary>
    /// Any non-empty stored value counts as VIP.
    /// </summary>
    public bool IsVIP()
    {
        return !string.IsNullOrEmpty(vipModel.SaveValue);
    }

    public void SetUID(uint uid)
    {
        uidModel.SaveValue = uid.ToString();
        uidModel.Save();
    }
    /// <summary>
    /// TryParse leaves 0 on a missing or non-numeric value, so IsNewUser treats that as new.
    /// </summary>
    public uint GetUID()
    {
        uint uid = 0;
        uint.TryParse(uidModel.SaveValue, out uid);
        return uid;
    }

    public bool IsNewUser()
    {
        uint uid = this.GetUID();
        return uid == 0 || uid == 1;
    }

    /// <summary>
    /// The name is URL-escaped before saving, and GetNickName unescapes it when reading.
    /// </summary>
    public void SetNickName(ObscuredString NickName)
    {
        nameModel.SaveValue = WWW.EscapeURL((string)NickName);
        nameModel.Save();
    }

    public ObscuredString GetNickName()
    {
        return WWW.UnEscapeURL(nameModel.SaveValue);
    }
}
