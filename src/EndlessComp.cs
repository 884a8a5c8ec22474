/*
 * Scores, rewards and the high-score record for the challenge mode during a battle. Initialize
 * reads four stored values (entry score, best score, entry wave, best wave), subscribes to the
 * enemy-death, level-clearance and battle-UI-ready messages, and pre-creates a pool of five 2D
 * gold effects; Uninitialize removes the same three listeners. Each enemy death turns the enemy's
 * base points, headshot and combo count into a score, adds it through AddScore, and then rolls a
 * drop. Item drops are merged into dropList and broadcast, while gold is credited and animated
 * flying to the gold label. Level clearance stores the best score and uploads it with the best
 * wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Net;

/// <summary>
/// 挑战模式
/// </summary>
public class EndlessComp : ModeCompBase
{
		//=========挑战模式数据存储相关
		protected StorageModel EnterScore;		//最后一次进入的得分记录
		/// <summary>
		/// Next slot of the goldTwoDimensional pool used by PlayGoldCollect; it moves forward when
		/// a fly tween finishes and wraps to 0 once it reaches 5.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Gold earned in this run; PlayGoldCollect shows this running total on the gold label.
		/// </summary>
		public int goldNum = 0;
		/// <summary>
		/// Number of non-gold drops in this run, shown as "X" plus the count on the treasure label.
		/// </summary>
		public int boxNum = 0;
		protected StorageModel LocalScore;		//本地最高分记录
		/// <summary>
		/// Points and label of the latest kill, set in OnDeathHandle and passed to UIRefresh.
		/// </summary>
		protected float savePoints;
		protected string pointType;

		protected StorageModel EnterWave;		// 进入模式时从第enterWave波开始计算
		protected int enterWave;

		protected StorageModel MaxWave;			//本地最高波数
		protected int maxWave;

		/// <summary>
		/// Non-gold drops of this run, with at most one entry per UniqueID and their counts summed.
		/// </summary>
		public List<EndlessDrop.DropItem> dropList = new List<EndlessDrop.DropItem> ();

		//最后一次进入时保存的分数
		public float LastFiveTimes
		{
				get;
				set;
		}
		//当前局游戏保存的分数
		public float LastScore
		{
				get;
				set;
		}
		//本地最高分
		public float MaxScore
		{
				get;
				set;
		}

		private UILabel lblBoxNum;

		public override void Initialize ()
		{
				base.Initialize ();
				DataStatistics.StatisticsEndlessEnter (ChapterState.LoadFinish);
				SdkSys.Instance.RequestPush ("endnessPush", LevelSys.Instance.GetCurLevelID ().ToString ());
				EnterScore = LocalStorageMgr.Instance.GetLocalData<StorageModel> (GoodsFactory.Types.TFire_Last_Score);
				// 这个值只有在进入该模式时会被保存
				LastFiveTimes = !string.IsNullOrEmpty (EnterScore.SaveValue) ? float.Parse (EnterScore.SaveValue) : 0;

				LocalScore = LocalStorageMgr.Instance.GetLocalData<StorageModel> (GoodsFactory.Types.TFire_Max_Score);
				// An empty stored value counts as a best score of 0; the entry wave below defaults
				// to 1 and the best wave to 0.
				MaxScore = !string.IsNullOrEmpty (LocalScore.SaveValue) ? float.Parse (LocalScore.SaveValue) : 0;
				EnterWave = LocalStorageMgr.Instance.GetLocalData<StorageModel> (GoodsFactory.Types.TFire_Enter_Wave);
				enterWave = !string.IsNullOrEmpty (EnterWave.SaveValue) ? int.Parse (EnterWave.SaveValue) : 1;

				MaxWave = LocalStorageMgr.Instance.GetLocalData<StorageModel> (GoodsFactory.Types.TFire_Max_Wave);
				maxWave = !string.IsNullOrEmpty (MaxWave.SaveValue) ? int.Parse (MaxWave.SaveValue) : 0;

				Messenger.AddListener<Agent,AgentActionDeath> ("MSG_ENEMY_DEATH", OnDeathHandle);
				Messenger.AddListener<bool> ("MSG_LEVEL_CLEARANCE", UpdateScore);
				Messenger.AddListener ("MSG_BATTLEUI_INITED", RefreshBattle);
				m_type = ModeComponentType.COMP_ENDLESS;
				// The run starts from the saved entry score, so a continued run keeps its earlier
				// points: a stored 1200 means LastScore is 1200 before the first kill.
				LastScore += LastFiveTimes;
				// Five reusable 2D gold effects, created hidden here so that kills do not
				// instantiate the 2D prefab; PlayGoldCollect takes them in turn.
				goldTwoDimensional = new GameObject[5];
				for (int i=0; i<goldTwoDimensional.Length; i++) {
						GameObject prefabs = UnGfx.Load ("Prefabs/Effect/ef_jinbi_2D") as GameObject;
						GameObject temp = GameObject.Instantiate (prefabs) as GameObject;
						goldTwoDimensional [i] = temp;
						goldTwoDimensional [i].SetActive (false);
				}
		}

		public override void Uninitialize ()
		{
				base.Uninitialize ();
				Messenger.RemoveListener<Agent,AgentActionDeath> ("MSG_ENEMY_DEATH", OnDeathHandle);
				Messenger.RemoveListener<bool> ("MSG_LEVEL_CLEARANCE", UpdateScore);
				Messenger.RemoveListener ("MSG_BATTLEUI_INITED", RefreshBattle);
		}

		GameObject[] goldTwoDimensional;

		private void RefreshBattle ()
		{
				// Runs on MSG_BATTLEUI_INITED, because the battle labels only exist once that UI
				// is built.
				BattleMgr.Ins.uiBattle.lastScore.text = LastFiveTimes.ToString ("F0");
				BattleMgr.Ins.uiBattle.highScore.text = MaxScore.ToString ("F0");
				BattleMgr.Ins.uiBattle.endlessWave.text = "第" + enterWave.ToString () + "波";
		}

		private void UpdateScore (bool isBool)
		{
				// The run has ended: a kill after it (by a shot still in flight) scores and earns nothing.
				Messenger.RemoveListener<Agent,AgentActionDeath> ("MSG_ENEMY_DEATH", OnDeathHandle);
				//关卡结束时判断是否需要替换本地得分
				if (LastScore > MaxScore) {
						// MaxScore changes only here. AddScore already writes a higher LastScore
						// to storage during play, but this field keeps its loaded value until
						// clearance.
						MaxScore = LastScore;
						LocalScore.SaveValue = MaxScore.ToString ();
						LocalScore.Save ();
				}

				// 上报分数
				rallario.CSUploadScoreReq req = new rallario.CSUploadScoreReq ();
				req.rank_type = (int)rallario.RankType.RT_WAVE;
				// The float best score is truncated to int for the upload.
				req.score = (int)MaxScore;
				req.wave_num = maxWave;
				HttpHelper.HH.SendMsg (rallario.CSCmdType.CS_UPLOAD_SCORE_REQ, req);
		}

		//点击进入挑战模式时保存当前的分数
		public void UpdateEnterScore ()
		{
				// Stores the current run score so that the next Initialize starts LastScore from
				// it.
				LastFiveTimes = LastScore;
				EnterScore.SaveValue = LastFiveTimes.ToString ();
				EnterScore.Save ();
		}

		public void AddScore (float count)
		{
				LastScore += count;
				//如果最后一次的分数超过本地最高分
				if (LastScore > MaxScore) {
						BattleMgr.Ins.uiBattle.highScore.text = LastScore.ToString ();
						LocalScore.SaveValue = LastScore.ToString ();
						LocalScore.Save ();
				}
		}

		// 这个方法的作用是进入某一个波段开始计算
		public void SaveEndlessWave (int count)
		{
				this.EnterWave.SaveValue = count.ToString ();
				this.EnterWave.Save ();
		}

		public void SaveMaxWave (int count)
		{
				// Only a higher wave is kept: with maxWave 7, SaveMaxWave(5) changes nothing.
				if (count > maxWave) {
						maxWave = count;
						MaxWave.SaveValue = count.ToString ();
						MaxWave.Save ();
				}
		}

		private void OnDeathHandle (Agent target, AgentActionDeath info)
		{
				EnemyAttr attr = target.BlackBoard.ModelData.EAttr;
				Vector3 pos = target.Transform.position;

				// The HUD's current combo count; a count below 1 means no combo bonus.
				int comboNum = BattleMgr.Ins.uiBattle.HUDRoot.GetComponent<UIHUDRoot> ().ComboNum;
				if (info.BodyPart == BodyPart.Head) {
						//如果是爆头击杀
						if (comboNum < 1) {
								//如果击杀数小于1
								savePoints = attr.points * 1.5f;
								pointType = "爆头积分";
						} else {
								//如果击杀数大于1
								float arg = attr.points * 1.5f + (comboNum - 1) * 200;
								if (arg > 5000) {
										arg = 5000;
								}
								savePoints = arg;
								pointType = "连杀积分";
						}
				} else {
						//如果不是爆头击杀
						if (comboNum < 1) {
								savePoints = attr.points;
								pointType = "普通积分";
						} else {
								float arg = attr.points + (comboNum - 1) * 200;
								if (arg > 5000) {
										arg = 5000;
								}
								savePoints = arg;
								pointType = "连杀积分";
						}
				}
				// Points are added before the floating score text, so UIRefresh shows the updated
				// total.
				AddScore (savePoints);
				//跳字显示击杀有分
				if (info.Attacker.BlackBoard.Health > 0) {
						UIRefresh (savePoints, pointType);
				}

				//击杀掉落
				var drop = EndlessDrop.GetDrop (attr.dropId);
				if (drop.type != GoodsFactory.Types.TFire_Gold) {
						bool check = false;
						// DropItem is a struct, so the list entry is copied, changed and written
						// back; changing the copy alone would leave the list as it was.
						for (int i = 0; i < dropList.Count; i++) {
								if (drop.UniqueID == dropList [i].UniqueID) {
										var temp = dropList [i];
										temp.Count = temp.Count + drop.Count;
										dropList [i] = temp;
										check = true;
										break;
								}
						}
						if (!check) {
								dropList.Add (drop);
						}

						GoodsFactory.GoodsStandard data = new GoodsFactory.GoodsStandard ();
						data.GoodsID = drop.UniqueID;
						data.GoodsType = drop.type;
						data.Number = drop.Count;
						Messenger.Broadcast ("MSG_LEVEL_ENEMY_DROP", data);

						boxNum++;
						// The treasure label is looked up once and cached for later kills.
						if (lblBoxNum == null) {
								lblBoxNum = BattleMgr.Ins.uiBattle.treasure.GetComponentInChildren<UILabel> ();
						}
						lblBoxNum.text = "X" + boxNum.ToString ();
				} else {
						var number = drop.Count;
						goldNum = goldNum + number;
						if (number > 0) {
								DataStatistics.changeType = ChangeType.EndlessReward;
								CurrencyMgr.Instance.AddGold (number);

								GameObject prefabs = UnGfx.Load ("Prefabs/Effect/ef_jinbi_3D") as GameObject;
								GameObject go = GameObject.Instantiate (prefabs);
								// The 3D burst is parented to the dead enemy, 2 units above its
								// origin; Stop then Play restarts the particle system from the
								// beginning.
								go.transform.parent = target.Transform;
								go.transform.localPosition = new Vector3 (0, 2, 0);
								go.transform.Find ("jinbi_baozha").GetComponent<ParticleSystem> ().Stop ();
								go.transform.Find ("jinbi_baozha").GetComponent<ParticleSystem> ().Play ();

								// The coroutine runs on the battle UI object; it gets the death
								// position and the gold total at this kill.
								BattleMgr.Ins.uiBattle.StartCoroutine (PlayGoldCollect (pos, goldNum));
						}
				}
		}

		IEnumerator PlayGoldCollect (Vector3 pos, int num)
		{				
				// The 0.7 s wait lets the 3D burst play before the 2D coin starts to fly.
				yield return new WaitForSeconds (0.7f);
				if (index == 5) {
						index = 0;
				}
				goldTwoDimensional [index].transform.parent = BattleMgr.Ins.uiBattle.transform;
				goldTwoDimensional [index].transform.localScale = Vector3.one;
				// The world position goes through the main camera to screen space and then through
				// the UI camera back to UI world space, so the coin appears where the enemy died.
				goldTwoDimensional [index].transform.position = UICamera.currentCamera.ScreenToWorldPoint (GameCamera.Instance.MainCamera.WorldToScreenPoint (pos));
				goldTwoDimensional [index].SetActive (true);
				//播放动画特效
				goldTwoDimensional [index].transform.Find ("ef_jinbi_huishou/ef_Gold_collect").GetComponent<UnityEngine.Animation> ().Play ();
				// The coin flies to the gold label's local position in 0.5 s; when the tween
				// finishes it is hidden, the pool slot moves forward and the label shows the
				// total.
				TweenPosition tween = TweenPosition.Begin (goldTwoDimensional [index], 0.5f, BattleMgr.Ins.uiBattle.gold.transform.localPosition);
				tween.SetOnFinished (delegate() {
						goldTwoDimensional [index].SetActive (false);
						index++;
						BattleMgr.Ins.uiBattle.gold.GetComponentInChildren<UILabel> ().text = "X" + num.ToString ();
						Client.StopMonoCoroutine (PlayGoldCollect (pos, num));
				});
		}

		private void UIRefresh (float point, string type)
		{
				// Refreshes the current-score label and plays the floating text for one kill.
				BattleMgr.Ins.uiBattle.lastScore.text = LastScore.ToString ("F0");
				BattleMgr.Ins.uiBattle.HUDRoot.GetComponent<UIHUDRoot> ().PlayScore (point, type);
		}
}
