/*
 * Plays a level's cut scenes when a level trigger fires and restores normal play afterwards.
 * Initialize loads the current level's cut-scene rows ordered by id, and the trigger handler
 * starts a coroutine only when the head row matches the trigger's group and flock. The coroutine
 * hides the hero, enemies, guide and battle UI, then shows each consecutive matching row's prefab
 * for its time. ProcCutsceneOver removes the played rows from the front and either announces the
 * level's end or restores play. The skip button stops the coroutine and works out the row range
 * with its own scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneComp : ModeCompBase
{
	private LevelAttr levelAttr;
	private List<CutSceneAttr> cutSceneAttr;
    private CutSceneAttr curAttr;
    private UISkip uiSkip;
    private UnityEngine.Coroutine curCutsceneRoutine;
    private int curLevelFlock;
    private int curLevelGroup;
    private GameObject curCutsceneGo;
    string strBgrMisc;

	public CutSceneComp()
	{
	}
	
	public override void Initialize()
	{
		m_type = ModeComponentType.COMP_CUTSCENE;
		levelAttr = LevelSys.Instance.GetCurLevelAttr ();
		string sql = string.Format ("select * from {0} where levelId = {1} order by id", CutSceneAttr.tableName, levelAttr.id);
		cutSceneAttr = SqliteMgr.Instance.Query<CutSceneAttr> (sql);

        Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
	}

	public override void Uninitialize()
    {
        Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
	}

    private void onMsg_MSG_LEVEL_TRIGGER_DONE(int nGroupID, int nFlockID, int nTriggerCount)
    {
        // Only a trigger's first firing counts; a missing or empty row list ends here.
        if (nTriggerCount > 1 || cutSceneAttr == null || cutSceneAttr.Count <= 0)
        {
            return;
        }
        // Rows are consumed from the front, so only the head row can start a sequence.
        curAttr = cutSceneAttr[0];

        if (nGroupID == curAttr.groupId && nFlockID == curAttr.flockId)
        {
            curLevelGroup = nGroupID;
            curLevelFlock = nFlockID;
            // Group and flock are kept so OnClickSkip can find the rows of this sequence.
            curCutsceneRoutine = Client.StartMonoCoroutine(OnStartCutScene(nGroupID,nFlockID,nTriggerCount));
        }
    }

    private void StartActionForCutScene()
    {
        // strBgrMisc is set only when a cut scene started music, so the sound is stopped only
        // then.
        if (!string.IsNullOrEmpty(strBgrMisc)) 
        {
            SoundMgr.Instance.Stop ();
            strBgrMisc = string.Empty;
        }

        GuideMgr.Instance.uiGuide.ShowGuideObejct();
        BattleMgr.Ins.Show(true);

        LevelSys.Instance.isCutScene = false;
        LevelSys.Instance.ShowAllAliveEnemy();
        LevelSys.Instance.GetHero().gameObject.SetActive(true);

        Messenger.Broadcast("MSG_CUTSCENE_END");
    }

    private void StopActionForCutScene()
    {   
        // The skip UI loads asynchronously; OnUIReady wires its click callback.
        UIManager.Instance.LoadUI("UI/Prefab/Skip", OnUIReady);

        if(!string.IsNullOrEmpty(curAttr.bgrMusic))
        {
            strBgrMisc = curAttr.bgrMusic;
            SoundMgr.Instance.Play(strBgrMisc);
        }

        GuideMgr.Instance.uiGuide.HideGuideObject();
        BattleMgr.Ins.Show(false);

        LevelSys.Instance.isCutScene = true;
        LevelSys.Instance.GetHero().gameObject.SetActive(false);
        LevelSys.Instance.HideAllAliveEnemy();
        Messenger.Broadcast("MSG_CUTSCENE_BEGIN");
    }

	private void ProcCutsceneOver(int count, bool bOver)
	{
		// Count must not exceed the list size. Dropping the played rows leaves the next sequence
		// at index 0.
		cutSceneAttr.RemoveRange (0, count);
        if (uiSkip != null)
        {
            uiSkip.Close(20f);
            uiSkip = null;
        }
        // When the last consumed row marks the level over, play is not restored and
        // MSG_CUTSCENE_OVER is broadcast instead.
        if (bOver)
        {
            SoundMgr.Instance.Stop();
            Messenger.Broadcast("MSG_CUTSCENE_OVER");
            return;
        }
		StartActionForCutScene ();
	}

	IEnumerator OnStartCutScene (int nGroupID, int nFlockID, int nTriggerCount)
	{		
		// Waits one frame, so hiding runs after the trigger handler has returned.
		yield return null;

        StopActionForCutScene();
        int nEffectCount = 0;
		for(int i = 0; i < cutSceneAttr.Count; ++i)
		{
			curAttr = cutSceneAttr [i];
			// The first row with another group or flock ends the sequence. Example: rows
			// (1,2),(1,2),(3,1) with trigger (1,2) play two prefabs, remove two rows, and leave
			// (3,1) at the head.
			if(nGroupID != curAttr.groupId || nFlockID != curAttr.flockId)
			{
                curCutsceneGo = null;
                if (nEffectCount > 0)
                {
                    // The level-over flag is taken from the last played row.
                    ProcCutsceneOver(nEffectCount, cutSceneAttr[nEffectCount - 1].isLevelOver == 1);
                }
                yield break;
			}
			++nEffectCount;
			UnityEngine.Object objPrefab = UnGfx.Load (curAttr.name);
            curCutsceneGo = UnityEngine.Object.Instantiate(objPrefab) as GameObject;
			
			curCutsceneGo.transform.localScale = Vector3.one;
			curCutsceneGo.transform.localPosition = Vector3.zero;
			curCutsceneGo.SetActive (true);
			// Each prefab stays up for its row's time in seconds, then is destroyed.
			yield return new WaitForSeconds (curAttr.time);
			UnityEngine.Object.Destroy (curCutsceneGo);
            curCutsceneGo = null;
		}
		
		// Reached when every remaining row matched; curAttr then holds the last row.
		if (nEffectCount > 0)
		{		
			ProcCutsceneOver(nEffectCount, curAttr.isLevelOver == 1);
		}
	}

	public void OnUIReady(UIBase uibase)
	{
		uiSkip = (UISkip)uibase;
		uiSkip.SetCallback (OnClickSkip);
		uiSkip.Show (true);
	}
	
	void OnClickSkip()
	{
        if (curCutsceneRoutine != null)
		{			
            SoundMgr.Instance.Stop ();
			Client.StopMonoCoroutine(curCutsceneRoutine);
		}
		
		if (curCutsceneGo != null)
		{
			UnityEngine.Object.Destroy(curCutsceneGo);
            curCutsceneGo = null;
		}

		int nCutsceneOverCount = 0;
		bool bLevelOver = false;
		// Counts matching rows from the head and stops at another group or flock or at a
		// level-over row; that level-over row is not counted, so it stays in the list.
		for(; nCutsceneOverCount < cutSceneAttr.Count; ++nCutsceneOverCount)
		{
			CutSceneAttr attr = cutSceneAttr[nCutsceneOverCount];
			if(attr.flockId != curLevelFlock || attr.groupId != curLevelGroup)
			{
				break;
			}
			if(attr.isLevelOver == 1)
			{
				bLevelOver = true;
				break;
			}
		}
		ProcCutsceneOver (nCutsceneOverCount, bLevelOver);
	}
};
