/*
 * Plays an agent's hit reaction. On each injury action it either cross-fades an injury animation
 * chosen by the hit body part or skips it, then pushes the agent along the action's impulse for a
 * short random time, easing the push to zero. It finishes once the end time passes. Another injury
 * arriving while this state runs re-initializes it in place. Blackboard motion fields are set on
 * entry and cleared on deactivation.
 */
using UnityEngine;

public class AnimStateInjury : AnimState 
{
	private AgentActionInjury Action;

	// ケガ中の移動方向
	private Vector3 impulse;

	// ステート終了時間
	private float endOfStateTime;

	// アニメ再生開始時間
	private float playAnimTime;

	// 移動時間
	private float moveTime;

	// 現在の移動時間
	private float currentMoveTime;

	// 位置補正が終わったか
	private bool positionOK;


	public AnimStateInjury(Animation anims, Agent agent) : base(anims, agent){
	}


	/// <summary>
	/// 実行する行動セット
	/// </summary>
	/// <param name="action">Action.</param>
	protected override void Initialize (AgentAction action)
	{
		Action = action as AgentActionInjury;

		StopMove();

		// The animation replays only after 35% of the last clip's length has passed. For example,
		// a 2 s clip started at t=10 blocks replays until t=10.7; hits before then skip the
		// animation and end after 0.2 s.
		if (playAnimTime < Time.timeSinceLevelLoad) {
			// アニメ再生

			string injuryAnimName = Owner.AnimSet.GetInjuryAnimByHitPort(Action.BodyPart);
			// 開始時刻
			playAnimTime = Time.timeSinceLevelLoad + animation[injuryAnimName].length * 0.35f;
			CrossFade(injuryAnimName);
			// 終了時間はアニメ終了時間
			endOfStateTime = animation[injuryAnimName].length + Time.timeSinceLevelLoad;

		} else {
			// アニメ再生しない
			// 近い距離で連続ケガだった場合、ケガモーションを何度も見せるとシツコイ
			// よって、ダメージは与えるけど、一定時間再生しない
			// 終了時間はそこそこ（近い距離での連続hitの無敵時間とほぼ同じ）

			endOfStateTime = 0.2f + Time.timeSinceLevelLoad;
		}

		// 移動時間
		moveTime = Random.Range(0.05f, 0.09f);
		currentMoveTime = 0.0f;

		// 衝撃をもらう
		impulse = Action.Impulse;

		// 衝撃方向がなければ即終了
		positionOK = (impulse == Vector3.zero);

		Owner.BlackBoard.MotionType = MotionEnumType.Injury;
	}


	/// <summary>
	/// ステート切り替え時の強制的に呼び出される
	/// </summary>
	public override void OnDeactivate()
	{
		Owner.BlackBoard.MotionType = MotionEnumType.None;
		Owner.BlackBoard.MoveDir = Vector3.zero;
		Owner.BlackBoard.Speed = 0.0f;

		Action.SetSuccess();
		Action = null;

		base.OnDeactivate();
	}


	/// <summary>
	/// FSMがamoveStateまで戻ったとき
	/// </summary>
	public override void Reset()
	{
		Action.SetSuccess();
		Action = null;

		base.Reset();
	}


	/// <summary>
	/// FSMがStateModeはそのままで、FSMをリセットして移動方向を変えたとき
	/// </summary>
	/// <returns><c>true</c>, if new action was handled, <c>false</c> otherwise.</returns>
	/// <param name="action">Action.</param>
	public override bool HandleNewAction(AgentAction action)
	{
		if (action.Type == AgentActionFactory.Type.Injury) {
			if (Action != null) {
				Action.SetSuccess();
			}
			// The previous action is marked successful before the new one replaces it.
			SetFinished(false);
			Initialize(action);
			return true;
		}

		return false;
	}


	/// <summary>
	/// 更新処理
	/// </summary>
	public override void Update()
	{
		if (! positionOK) 
		{
			currentMoveTime += Time.deltaTime;
			if (currentMoveTime >= moveTime) {
				currentMoveTime = moveTime;
				positionOK = true;
			}

			// rate rises from 0 to 1 over moveTime, so the push fades from the full impulse to
			// zero; with moveTime 0.08 and 0.04 elapsed, half the impulse is applied.
			float rate = Mathf.Max(0.0f, Mathf.Min(1.0f, currentMoveTime / moveTime));
			Vector3 moveDelta = Vector3.Lerp(impulse, Vector3.zero, rate);
			
			// 壁判定をしない。
			// クリップ位置も段差も無視して強制的に移動する。
			if (!Move(moveDelta * Time.deltaTime, true)) {
				// If the move is refused, pushing stops for the rest of the state.
				positionOK = true;
			}
		}
		
		
		// 終了時間が来たら終了
		if (endOfStateTime <= Time.timeSinceLevelLoad) {
			SetFinished(true);
		}
	}
}
