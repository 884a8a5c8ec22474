/*
 * Fills a five-row leaderboard and a "my rank" row from a rank query result. Awake caches the name
 * and score labels of rows rank1 to rank5 and of the own row; SetInfo then shows either wave
 * numbers, for the wave ranking, or grade icons from the score, for any other rank type. Rows past
 * the list's length are hidden, and a missing own entry hides every child of the own row except
 * its "bg".
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRank : MonoBehaviour
{
		// 5个排名
		// 排名 名字 波数 分数
		private UILabel[] names;
		/// <summary>
		/// Wave labels and rank icons are not filled in Awake; SetInfo looks them up per row for
		/// the branch it takes.
		/// </summary>
		private UILabel[] waves;
		private UITexture[] ranks;
		private UILabel[] scores;
		// 自己的信息 同上
		private UILabel myName;
		private UILabel myWave;
		private UITexture myRank;
		private UILabel myScore;
		private UILabel myRanklbl;

		void Awake ()
		{
				names = new UILabel[5];
				waves = new UILabel[5];
				ranks = new UITexture[5];
				scores = new UILabel[5];
				for (int i=0; i<5; i++) {
						names [i] = transform.Find ("rank/rank" + (i + 1) + "/name").GetComponent<UILabel> ();
						scores [i] = transform.Find ("rank/rank" + (i + 1) + "/score").GetComponent<UILabel> ();
				}
				myName = transform.Find ("rank/myrank/name").GetComponent<UILabel> ();
				myScore = transform.Find ("rank/myrank/score").GetComponent<UILabel> ();
				myRanklbl = transform.Find ("rank/myrank/rank").GetComponent<UILabel> ();
		}

		// 动态设置排名 如果不足5个时 将剩下的对应的排名隐藏
		public void SetInfo (rallario.CSQueryRankRes info)
		{				
				if (info != null) {
						// Wave rankings show the wave number in each row; every other rank type
						// shows a grade icon derived from the score.
						if (info.rank_type == (int)rallario.RankType.RT_WAVE) {
								List<rallario.RankInfo> rankList = info.query_rank_list;
								for (int i=0; i<rankList.Count; i++) {
										names [i].text = rankList [i].name;
										waves [i] = transform.Find ("rank/rank" + (i + 1) + "/wave").GetComponent<UILabel> ();
										waves [i].text = rankList [i].wave_num.ToString ();
										scores [i].text = rankList [i].score.ToString ();
								}
								// With three entries, rows 4 and 5 have their name, wave and score
								// hidden.
								for (int i=rankList.Count; i<5; i++) {
										names [i].gameObject.SetActive (false);
										waves [i] = transform.Find ("rank/rank" + (i + 1) + "/wave").GetComponent<UILabel> ();
										waves [i].gameObject.SetActive (false);
										scores [i].gameObject.SetActive (false);
								}
		
								rallario.RankInfo myInfo = info.my_rank;
								if (myInfo != null) {
										// A rank of 0 means the player is not on the board, so a
										// fixed label replaces the number.
										myRanklbl.text = myInfo.rank != 0 ? myInfo.rank.ToString () : "未上榜";
										myName.text = myInfo.name;
										myWave = transform.Find ("rank/myrank/wave").GetComponent<UILabel> ();
										myWave.text = myInfo.wave_num.ToString ();
										myScore.text = myInfo.score.ToString ();
								} else {
										// Without an own entry, the name, rank, wave and score
										// children of the own row are hidden, leaving only its
										// "bg" background.
										for (int i=0; i < myName.transform.parent.childCount; i++) {
												if (myName.transform.parent.GetChild (i).name != "bg") {
														myName.transform.parent.GetChild (i).gameObject.SetActive (false);
												}
										}
								}
						} else {
								List<rallario.RankInfo> rankList = info.query_rank_list;
								for (int i=0; i<rankList.Count; i++) {
										names [i].text = rankList [i].name;
										ranks [i] = transform.Find ("rank/rank" + (i + 1) + "/txtIcon").GetComponent<UITexture> ();
										// The grade comes from the score; a null grade leaves the
										// icon's texture unchanged.
										PVPGrad grad = PVPRankMgr.Instance.GetGrad (rankList [i].score);
										if (grad != null) {
												UIHelper.SetTexture (ranks [i], grad.gradIcon);
										}
										scores [i].text = rankList [i].score.ToString ();
								}
								for (int i=rankList.Count; i<5; i++) {
										names [i].gameObject.SetActive (false);
										ranks [i] = transform.Find ("rank/rank" + (i + 1) + "/txtIcon").GetComponent<UITexture> ();
										ranks [i].gameObject.SetActive (false);
										scores [i].gameObject.SetActive (false);
								}
								rallario.RankInfo myInfo = info.my_rank;
								if (myInfo != null) {
										myRanklbl.text = myInfo.rank != 0 ? myInfo.rank.ToString () : "未上榜";
										myName.text = myInfo.name;
										myRank = transform.Find ("rank/myrank/txtIcon").GetComponent<UITexture> ();
										PVPGrad myGrad = PVPRankMgr.Instance.GetGrad (myInfo.score);
										if (myGrad != null) {
												UIHelper.SetTexture (myRank, myGrad.gradIcon);
										}
										myScore.text = myInfo.score.ToString ();
								} else {
										for (int i=0; i < myName.transform.parent.childCount; i++) {
												if (myName.transform.parent.GetChild (i).name != "bg") {
														myName.transform.parent.GetChild (i).gameObject.SetActive (false);
												}
										}
								}
						}
				} else {
						// A null result fills nothing and only logs an error.
						LuaInterface.Debugger.LogError ("Rank data send failed!!");
				}
		}
}
