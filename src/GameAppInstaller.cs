/*
 * Sets up a level scene. Awake copies the inspector level ID into a static field. Start runs a
 * coroutine that waits one frame, installs that level, passes the Lua OnLevelWasLoaded callback to
 * the scene manager, then enters the level and prepares battle.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

public class GameAppInstaller : MonoBehaviour
{
    [SerializeField]
    private int levelID = 0;
    public static int s_levelID = 0;

    void Awake()
    {
        // A zero inspector value leaves s_levelID unchanged, so an ID stored there earlier is
        // kept.
        if (levelID != 0)
        {
            s_levelID = levelID;
        }
    }

    // Use this for initialization
    void Start()
    {
        Client.StartMonoCoroutine(OnStartScene());
    }

    public void SetTestLevelID(int id)
    {
        // Changes only the serialized field, which reaches s_levelID only when Awake runs.
        levelID = id;
    }

    IEnumerator OnStartScene()
    {
        yield return null;
        LevelSys.Instance.InstallScene(s_levelID);

        LuaFunction levelLoaded = LuaClient.GetMainState().GetFunction("OnLevelWasLoaded", true);
        SceneMgr.Instance.OnLevelWasLoaded(s_levelID, levelLoaded);

        LevelSys.Instance.Enter();
        BattleMgr.Ins.Init();
        BattleMgr.Ins.LoadUI();
        yield break;
    }
}
