/*
 * Opens and closes the challenge-mode lobby screen through a lazily created single instance.
 * LoadUI records a callback and optional rank data and loads the prefab only when no screen is
 * open; OnLoadEndless then runs the callback, shows the stored best score and fills the rank
 * panel. Clear wipes the stored entry wave and best score, and CloseSelf re-enables loading.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using static GoodsFactory;
using rallario;

public class EndlessMgr
{
		private static EndlessMgr instance;
		private UIEndless endless;
		private System.Action OnLoadFinish;
		private bool isExist;
		protected StorageModel LocalScore;

		private float score;

		protected StorageModel EnterWave;		// 进入模式时从第enterWave波开始计算
		protected int enterWave;

		protected StorageModel LastWave;
		protected StorageModel PlayerName;

		public static EndlessMgr Instance {
				get {
						if (instance == null) {
								instance = new EndlessMgr ();
						}
						return instance;
				}
		}

		public void LoadUI (System.Action finish)
		{
				OnLoadFinish = finish;
				// While a screen is open, a second LoadUI only replaces the callback and rank
				// data; no second prefab is loaded.
				if (isExist) {
						return;
				} else {
						isExist = true;
				}
				UIManager.Instance.LoadUI ("UI/Prefab/Endless", OnLoadEndless);
		}

		rallario.CSQueryRankRes rankRes;

		public void LoadUI (System.Action finish, rallario.CSQueryRankRes res)
		{
				OnLoadFinish = finish;
				// The overload without rank data leaves rankRes as it was, so an earlier result is
				// shown again.
				rankRes = res;
				if (isExist) {
						return;
				} else {
						isExist = true;
				}
				UIManager.Instance.LoadUI ("UI/Prefab/Endless", OnLoadEndless);
		}

		private void OnLoadEndless (UIBase obj)
		{
				endless = obj as UIEndless;
				// The finish callback runs before the stored values are read and the labels are
				// filled.
				if (OnLoadFinish != null) {
						OnLoadFinish ();
				}
				// An empty stored entry wave counts as 0 here.
				EnterWave = LocalStorageMgr.Instance.GetLocalData<StorageModel> (Types.TFire_Enter_Wave);
				enterWave = !string.IsNullOrEmpty (EnterWave.SaveValue) ? int.Parse (EnterWave.SaveValue) : 0;

				LocalScore = LocalStorageMgr.Instance.GetLocalData<StorageModel> (Types.TFire_Max_Score);
				score = !string.IsNullOrEmpty (LocalScore.SaveValue) ? float.Parse (LocalScore.SaveValue) : 0;
				endless.max.text = score.ToString ("F0");

				// A null rankRes makes SetInfo log an error instead of filling the panel.
				endless.endlessRank.SetInfo (rankRes);
		}

		public void Clear ()
		{
				// EnterWave and LocalScore are first assigned in OnLoadEndless, so Clear needs a
				// loaded screen.
				EnterWave.Clear ();
				LocalScore.Clear ();
		}


		public void Close ()
		{
				CloseSelf ();
				HallSys.Instance.ShowMainUI (true);
		}

		public void CloseSelf ()
		{
				if (endless != null) {
						endless.Close (20);
						endless = null;
				}
				// Resetting the flag lets the next LoadUI load the prefab again.
				isExist = false;		
		}
}
