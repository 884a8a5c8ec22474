/*
 * In-battle PVP HUD showing team kill counts, a match-time label, the local player's kill icons, a
 * combo banner and a short feed of death notices. While enabled it subscribes to
 * PVPBattleMgr.Instance events, and it unsubscribes on disable; each handler updates its widgets.
 * Death notices use pooled item objects: each entry in useItemList pairs by index with an expiry
 * time in txtDisplayList. LateUpdate retires expired notices and hides the combo banner once its
 * timeout passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPVPBattleInfo : UIBase {
	private UILabel lblTotalKill;

	private UILabel lblPoliceKill;
	private UILabel lblBanditKill;

    //KillInfo
    public UISprite sprMissionSuccess;
    public UISprite srpMissionDefeat;
    public GameObject Grid;
	private UISprite[] KillIcons;
	private UISprite[] ComboLines;
	private UISprite ComboTitle;
	private GameObject ComboGo;
	private int ComboNumber;
	private float comboDisplayTime;
    private UIPVPKillItem killItemPrefab;
	//死亡信息
	private UIGrid grid;
    /// <summary>
    /// killItemPool holds hidden reusable items. useItemList holds the shown ones, oldest first,
    /// and must stay index-aligned with txtDisplayList.
    /// </summary>
    private List<UIPVPKillItem> killItemPool;
    private List<UIPVPKillItem> useItemList;
    private List<float> txtDisplayList = new List<float>();

    //时间
    private UILabel lblMatchTime;

    /// <summary>
    /// poolCount only sets the pool list's initial capacity and is not a cap. txtDisplayTime is how
    /// many seconds a notice stays, and txtShowLimit is how many notices may show at once.
    /// </summary>
    private int poolCount = 4;
    private float txtDisplayTime = 3f;
    private int txtShowLimit = 3;

	private void Awake(){

		base.Awake ();


		lblTotalKill = transform.Find ("MatchInfo/lblTotalKill").GetComponent<UILabel> ();

		lblPoliceKill = transform.Find ("MatchInfo/lblPoliceKill").GetComponent<UILabel> ();
		lblBanditKill = transform.Find ("MatchInfo/lblBanditKill").GetComponent<UILabel> ();

        lblMatchTime = transform.Find("MatchInfo/lblMatchTime").GetComponent<UILabel>();

		// The number of sprites found under this grid bounds how many kill icons OnPlayerKill can
		// show.
		KillIcons = transform.Find ("KillInfo/Grid").GetComponentsInChildren<UISprite> ();

		ComboLines = transform.Find ("Combo/Line").GetComponentsInChildren<UISprite> ();
		killItemPrefab = transform.Find ("ActorDeath/Grid/KillItem").GetComponent<UIPVPKillItem> ();
		grid = transform.Find ("ActorDeath/Grid").GetComponent<UIGrid> ();


		ComboTitle = transform.Find ("Combo/Title/Sprite").GetComponent<UISprite> ();
		ComboGo = transform.Find ("Combo").gameObject;

        Grid = transform.Find("KillInfo/Grid").gameObject;
		   
		for (int i = 0; i < KillIcons.Length; i++) {
			KillIcons [i].enabled = false;
		}

		ComboGo.SetActive (false);

        killItemPool = new List<UIPVPKillItem>(poolCount);
        useItemList = new List<UIPVPKillItem>();
    }

    /// <summary>
    /// Reuses the front pooled item, or clones the prefab under the grid when the pool is empty.
    /// The caller must reparent and activate the item it gets.
    /// </summary>
    UIPVPKillItem GetKillItem()
    {
        UIPVPKillItem killItem = null;
        if (killItemPool.Count <= 0)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, killItemPrefab.gameObject);
            killItem = go.GetComponent<UIPVPKillItem>();
        }
        else
        {
            killItem = killItemPool[0];
            killItemPool.RemoveAt(0);
        }

        return killItem;
    }

    /// <summary>
    /// Hiding the item and moving it under this panel takes it out of the grid's layout before it
    /// is pooled.
    /// </summary>
    void ReturnKillItemPool(UIPVPKillItem item)
    {
        item.gameObject.SetActive(false);
        item.transform.parent = transform;
        killItemPool.Add(item);
    }

    /// <summary>
    /// Retires at most one expired notice per call, oldest first. Expiry times are appended in time
    /// order, so only index 0 needs checking.
    /// </summary>
    void RemoveDeathTxt()
    {
        if (useItemList.Count > 0 && Time.time > txtDisplayList[0])
        {
            ReturnKillItemPool(useItemList[0]);
            useItemList.RemoveAt(0);
            txtDisplayList.RemoveAt(0);
        }
    }



	override protected void LateUpdate(){
        RemoveDeathTxt();
		if (ComboGo.activeSelf) {
			if (comboDisplayTime < Time.time) {
				ComboGo.SetActive (false);
				ComboNumber = 0;
			}
		}
	}

	/// <summary>
	/// Resets the combo counter and subscribes. OnDisable must remove exactly these handlers, or
	/// the manager keeps calling into a disabled panel.
	/// </summary>
	override protected void OnEnable () {
		ComboNumber = 0;
        PVPBattleMgr.Instance.PoliceKillCall += OnPolickKill;
        PVPBattleMgr.Instance.BanditKillCall += OnBanditKill;
        PVPBattleMgr.Instance.GameOverCall += OnGameOver;

        PVPBattleMgr.Instance.PlayerKillCall += OnPlayerKill;

        PVPBattleMgr.Instance.HaveDeathCall += OnHeveDeath;


    }

	override protected void OnDisable(){
        PVPBattleMgr.Instance.PoliceKillCall -= OnPolickKill;
        PVPBattleMgr.Instance.BanditKillCall -= OnBanditKill;
        PVPBattleMgr.Instance.GameOverCall -= OnGameOver;

        PVPBattleMgr.Instance.PlayerKillCall -= OnPlayerKill;

        PVPBattleMgr.Instance.HaveDeathCall -= OnHeveDeath;

	}

    /// <summary>
    /// Each notice expires txtDisplayTime seconds after it is added. If more than txtShowLimit are
    /// shown, the oldest is retired at once; for example, a fourth death within 3 seconds drops the
    /// first notice. repositionNow makes the grid lay out again.
    /// </summary>
    void OnHeveDeath(PVPBattleData attack, PVPBattleData dead)
    {
        UIPVPKillItem item = GetKillItem();
        item.transform.parent = grid.transform;
        useItemList.Add(item);
        item.gameObject.SetActive(true);
        item.UpdateItem(attack.matchData.NickName, IsPolice(attack), dead.matchData.NickName, IsPolice(dead),attack.comboNumber);

        txtDisplayList.Add(Time.time + txtDisplayTime);

        if (txtDisplayList.Count > txtShowLimit)
        {
            txtDisplayList.RemoveAt(0);
            ReturnKillItemPool(useItemList[0]);
            useItemList.RemoveAt(0);
        }

        grid.repositionNow = true;
    }

    bool IsPolice(PVPBattleData data)
    {
        return data.matchData.TeamType == PVPBattleData.TeamType.Police;
    }

    /// <summary>
    /// Rebuilds the icons from the player's total kills as tens, fives and singles. For example, 27
    /// kills gives a=2, b=1, c=2, so the code shows two ten-icons, one five-icon and two single
    /// icons. Each single icon depends on whether kill 25 or 26 hit the head. a+b+c must not exceed
    /// KillIcons.Length.
    /// </summary>
    void OnPlayerKill(PVPBattleData player)
    {
        for (int i = 0; i < KillIcons.Length; i++)
        {
            KillIcons[i].enabled = false;
        }

        int count = player.attackEntry.Count;
        int a = count / 10;
        int b = (count - a * 10) / 5;
        int c = count - a * 10 - b * 5;
        for (int i = 0; i < a; i++)
        {
            KillIcons[i].spriteName = "xiaomieshige";
            KillIcons[i].enabled = true;
        }
        for (int i = 0; i < b; i++)
        {
            KillIcons[i + a].spriteName = "jishawuge";
            KillIcons[i + a].enabled = true;
        }
        for (int i = 0; i < c; i++)
        {
            if (player.attackEntry[a * 10 + b * 5 + i].killPart == BodyPart.Head)
            {
                KillIcons[i + a + b].spriteName = "baotoujisha";
            }
            else
            {
                KillIcons[i + a + b].spriteName = "xiaomie";
            }
            KillIcons[i + a + b].enabled = true;
        }
        // The headshot sound depends only on the latest kill, which needs attackEntry to be
        // non-empty.
        if (player.attackEntry[count - 1].killPart == BodyPart.Head)
        {
            SoundMgr.Instance.PlayClip("fight_headshot");
        }

        ComboShow();

    }

    void OnGameOver(bool IsSuccess)
    {
        sprMissionSuccess.gameObject.SetActive(IsSuccess);
        srpMissionDefeat.gameObject.SetActive(!IsSuccess);
    }

    void OnPolickKill(int kill)
    {
        lblPoliceKill.text = kill.ToString();
    }

    void OnBanditKill(int kill)
    {
        lblBanditKill.text = kill.ToString();
    }

    /// <summary>
    /// Exposes the label so other code can write the match time.
    /// </summary>
    public UILabel GetMatchTimeLabel()
    {
        return lblMatchTime;
    }

	public void SetTotalKill(int targetKill){
		lblTotalKill.text = targetKill.ToString ();
	}

	/// <summary>
	/// Each call increments the counter and pushes the hide time 5 seconds ahead; LateUpdate hides
	/// the banner and resets the counter after that. Line sprites shown are capped at
	/// ComboLines.Length, and the title sprite caps at 7. Sounds play only for combos 2 to 5, using
	/// the index ComboNumber-1.
	/// </summary>
	public void ComboShow(){
		ComboNumber++;
		comboDisplayTime = Time.time + 5f;
		ComboGo.SetActive (ComboNumber>0);
		
		if(ComboGo.activeSelf){
			for (int i = 0; i < ComboLines.Length; i++) {
				ComboLines [i].gameObject.SetActive (false);
			}
			for (int i = 0; i < ComboNumber; i++) {
				if (i < ComboLines.Length) {
					ComboLines [i].gameObject.SetActive (true);
				}   
			}
			if (ComboNumber < 7) {
				ComboTitle.spriteName = "A_" + ComboNumber + "kill";
			} else {
				ComboTitle.spriteName = "A_7kill";
			}	
			if (ComboNumber>=2 && ComboNumber<=5) {
				SoundMgr.Instance.PlayClip ("combo_" + ConstStringTable.GetNumIntern(ComboNumber-1));
			}
		}
	}
}
