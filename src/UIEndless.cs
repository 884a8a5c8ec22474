/*
 * Builds the challenge-mode lobby screen. InitComp, called from Awake, finds the buttons, labels,
 * rank panel and rules list by child path, wires their click handlers and creates the player model
 * with its equipped regular gun. Start and continue both enter the battle scene; restart first
 * wipes the stored entry wave and best score. Leaving through the top bar unloads the model and
 * closes the screen through EndlessMgr, which also shows the main UI again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//无尽模式界面
public class UIEndless : UIBase
{
		private UIPlayer curPlayer;

		private GameObject heroParent;
		private UIButton btnRule;
		public UIButton btnStart;
		public UIButton btnRestart;
		public UIButton btnContinue;
		public UILabel max;
		public UITop uitop;
		private UITextList text;
		private UIButton btnClose;
		private GameObject btnReward;
		public UIRank endlessRank;

		private void Awake()
		{
				base.Awake();
				InitComp();
		}

		private void InitComp()
		{
				//混战上面的部分
				endlessRank = UIHelper.SubComponentGet<UIRank>(this.transform, "Rank");
				btnRule = UIHelper.SubComponentGet <UIButton>(transform, "Rank/btn_rule");
				btnStart = UIHelper.SubComponentGet<UIButton> (transform, "Rank/btn_start");
				btnRestart = UIHelper.SubComponentGet<UIButton> (transform, "Rank/btn_restart");
				btnContinue = UIHelper.SubComponentGet<UIButton> (transform, "Rank/btn_continue");
				// The close button sits under the "rule" node, so CloseRule hides that whole panel
				// through the button's parent.
				btnClose = UIHelper.SubComponentGet<UIButton> (transform, "rule/btn_close");
				btnReward = transform.Find ("show/reward").gameObject;
				UIEventListener.Get (btnRule.gameObject).onClick = ShowRule;
				UIEventListener.Get (btnStart.gameObject).onClick = OnClickStartGame;
				UIHelper.AddClickCallbackSelf(btnClose.transform, CloseRule);
				UIHelper.AddClickCallbackSelf(btnRestart.transform, RestartGame);
				// Continue and start share one handler; whether a run resumes depends on the
				// stored entry score and wave, not on the button.
				UIHelper.AddClickCallbackSelf (btnContinue.transform, OnClickStartGame);
				text = UIHelper.SubComponentGet <UITextList>(transform, "rule/background");
				UIEventListener.Get(btnReward).onClick = GotoReward;

				heroParent = UIHelper.Child (transform, "panel_charactor").gameObject;		
				max = UIHelper.SubComponentGet<UILabel> (transform, "show/highest/score");
				curPlayer = new UIPlayer ();
				PlayerDataComp playerData = DataCenter.Instance.GetPlayerDataComp();
				this.curPlayer.Initialize(playerData.GetConfigID(), heroParent, playerData, 550);
				curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);
		}

		void RestartGame (GameObject go)
		{
				// Wipes the stored entry wave and best score through EndlessMgr before loading the
				// same scene that start uses.
				EndlessMgr.Instance.Clear ();
				SoundMgr.Instance.PlayClip ("Click");
				LevelSys.Instance.GotoScene (140101);
				EndlessMgr.Instance.CloseSelf ();
		}

		void GotoReward (GameObject go)
		{
				SoundMgr.Instance.PlayClip ("Click");
				// The reward button only shows a tip; it opens nothing.
				TipMgr.Instance.setTipInfo ("敬请期待");
		}

		void CloseRule (GameObject go)
		{
				btnClose.transform.parent.gameObject.SetActive (false);
		}

		private void OnClickStartGame(GameObject obj)
		{
				DataStatistics.recordTime = Time.time;
				DataStatistics.StatisticsEndlessEnter (ChapterState.Enter);
				SoundMgr.Instance.PlayClip("Click");
				LevelSys.Instance.GotoScene(140101);
				EndlessMgr.Instance.CloseSelf();
		}

		private void ShowRule(GameObject go)
		{
				text.Clear();
				// The rules list is cleared first, so repeated clicks do not stack the text.
				text.Add("诸神的黄昏\r\n\r\n诸神的黄昏");
				transform.Find("rule").gameObject.SetActive(true);
		}

		void Start ()
		{
				base.Start ();
				// The top bar shows the current gold and diamond amounts and calls Return on back.
				uitop.RefreshGold (CurrencyMgr.Instance.Gold);
				uitop.RefreshDiamond (CurrencyMgr.Instance.Diamond);
				uitop.SetReturn (Return);
		}

		void Return ()
		{
				// The player model is released before the screen is closed.
				curPlayer.UnInitialize ();
				EndlessMgr.Instance.Close ();	
		}
}
