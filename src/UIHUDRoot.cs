/*
 * Shows battle feedback in the HUD while enabled. It listens for enemy death and damage messages
 * and pops pooled TextMesh damage numbers for hits and kills by the owning player. Kills are
 * counted into a combo that stays on screen until five seconds after the last one. The boss, the
 * door and the team's tank flash a red rim for half a second, and the tank's health bar and damage
 * effects are kept up to date. PlayScore separately cycles a second pool of TextMesh popups placed
 * in front of the main camera.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class UIHUDRoot : MonoBehaviour
{
    /// <summary>
    /// Round-robin pools filled in Awake: numList holds damage numbers and scoreList holds score
    /// popups.
    /// </summary>
    private List<TextMesh> numList;
    private List<TextMesh> scoreList;
    /// <summary>
    /// Next numList slot, wrapped back to 0 before use once it reaches listSum.
    /// </summary>
    private int index;
    /// <summary>
    /// Last scoreList slot used plus one, cycling 1 to 5 in PlayScore.
    /// </summary>
    private int indexScore;
    /// <summary>
    /// Sets both pool sizes in Awake; the damage-number wrap also compares against it.
    /// </summary>
    public int listSum = 5;
    /// <summary>
    /// Timer handle that hides the combo, created on the first counted kill and reset by later
    /// ones.
    /// </summary>
    private System.Object showCombo;
    private UIPanel combo;
    private UILabel comboLabel;
    private Animation comboAnim;
    private ParticleSystem[] effect2;
    public int ComboNum { get; set; }
    /// <summary>
    /// Flash guards: while one is true, further hits on the tank, boss or door neither re-tint nor
    /// restart the timer, so the red rim lasts 0.5 s from the first hit.
    /// </summary>
    bool IsOn = false;
    bool BossOn = false;
    bool DoorOn = false;
    System.Object bossTakeDamage;
    System.Object doorTakeDamage;
    System.Object takeDamage;
    AgentHuman bossTarget;
    Agent doorTarget;
    Agent tankTarget;

    bool isPlayCombo;
    /// <summary>
    /// One-shot flags for the tank's damage stages; nothing here sets them back to true, so each
    /// stage runs at most once per component.
    /// </summary>
    bool first = true;
    bool second = true;

    /// <summary>
    /// Character sizes for normal hits (white) and every other damage type (red).
    /// </summary>
    private float whiteSize = 0.35f;
    private float redSize = 0.8f;

    void Awake()
    {
        // Both pools are created up front and left inactive, with one HUD number and one Score
        // popup instantiated per step, listSum of each.
        numList = new List<TextMesh>(listSum);
        scoreList = new List<TextMesh>(listSum);
        GameObject numObj = Resources.Load("Prefabs/HUD") as GameObject;
        GameObject scoreObj = Resources.Load("Prefabs/Score") as GameObject;
        for (int i = 0; i < listSum; i++)
        {
            GameObject obj = GameObject.Instantiate(numObj);
            TextMesh num = obj.GetComponent<TextMesh>();
            num.fontSize = 100;
            num.gameObject.SetActive(false);
            numList.Add(num);

            GameObject sobj = GameObject.Instantiate(scoreObj);
            TextMesh sNum = sobj.GetComponent<TextMesh>();
            sNum.fontSize = 100;
            sNum.gameObject.SetActive(false);
            scoreList.Add(sNum);
        }
    }

    void Start()
    {
        // Caches the combo panel, its label and Animation, and the headshot burst particles; all
        // come from uiBattle, which has to exist before Start runs.
        combo = BattleMgr.Ins.uiBattle.Combo;
        comboLabel = UnGfx.GetComponentInChildren<UILabel>(combo.gameObject, "comboLabel");
        comboAnim = comboLabel.GetComponent<Animation>();
        effect2 = BattleMgr.Ins.uiBattle.Boom.GetComponentsInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so a disabled HUD receives no
        // messages.
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
        Messenger.AddListener<Agent, AgentActionInjury>("MSG_ENEMY_DAMAGE", OnEnemyDamage);
    }

    void OnDisable()
    {
        // Pending timers are cancelled so their callbacks do not run against a disabled HUD; a
        // handle is skipped if it was never created or Timer is already gone.
        if (showCombo != null && Timer.Instance != null) Timer.Instance.Remove(showCombo);
        if (bossTakeDamage != null && Timer.Instance != null) Timer.Instance.Remove(bossTakeDamage);
        if (doorTakeDamage != null && Timer.Instance != null) Timer.Instance.Remove(doorTakeDamage);
        if (takeDamage != null && Timer.Instance != null) Timer.Instance.Remove(takeDamage);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
        Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_ENEMY_DAMAGE", OnEnemyDamage);
    }

    void OnEnemyDeath(Agent target, AgentActionDeath info)
    {
        //判断是否是车
        if (target.Team == TeamType.Good && target.AgentType == EAgentType.Tank)
        {
            // A dead Good-team tank drops its bar to zero; this runs before the attacker check, so
            // it happens whoever made the kill.
            EnemyAttr attr = target.BlackBoard.ModelData.EAttr;
            BattleMgr.Ins.uiBattle.bloodCar.Init(attr.name, 0, attr.hp);
        }

        //角色死亡播放数字动画
        if (info.Attacker != null && info.Attacker.IsOwner)
        {
            // Takes the next pooled number, wrapping to slot 0; with listSum 5 the sixth kill
            // reuses slot 0 and restarts whatever it was showing.
            if (index >= listSum)
                index = 0;
            numList[index].GetComponent<DamgeNum>().Reset();
            numList[index].text = info.Damage.ToString();

            // Any non-Normal damage type is drawn red, bold and at size 0.8; Normal hits are white
            // at 0.35.
            if (info.DamageType != AgentActionDamageType.Normal)
            {
                numList[index].color = Color.red;
                numList[index].fontStyle = FontStyle.Bold;
                numList[index].characterSize = redSize;
            }
            else
            {
                numList[index].color = Color.white;
                numList[index].fontStyle = FontStyle.Normal;
                numList[index].characterSize = whiteSize;
            }
            // Scale and visibility are set before PlayDotween starts the DamgeNum animation.
            numList[index].transform.localScale = Vector3.one * 0.1f;
            numList[index].gameObject.SetActive(true);
            numList[index].GetComponent<DamgeNum>().PlayDotween();
            index++;
        }
        else
        {
            // Kills not credited to the owning player stop here, so they never reach the combo
            // count or the headshot effect.
            return;
        }


        ComboNum += 1;
        // Combo sounds play from the second kill to the eighth: ComboNum 2 plays combo_1 and 8
        // plays combo_7; later kills are silent.
        if(2 <= ComboNum && ComboNum <= 8)
        {
            Client.StartMonoCoroutine(PlayComboClip("combo_"+(ComboNum - 1), 1));
        }
        if (combo != null)
        {
            combo.Show();
            comboLabel.text = ConstStringTable.GetNumIntern(ComboNum);
            comboAnim.Play();
        }
        // The first counted kill creates a single-shot 5 s timer that hides the panel and zeroes
        // ComboNum; each later kill resets it, so the combo ends 5 s after the last kill.
        if (showCombo == null)
            showCombo = Timer.Instance.Add(5f, 1, () =>
            {
                if (combo != null)
                {
                    combo.Hide();
                    ComboNum = 0;
                }
            });
        else
            Timer.Instance.Reset(showCombo, 5f, 1);

        if (info.BodyPart == BodyPart.Head)
        {
            SoundMgr.Instance.PlayClip("fight_headshot");
            //爆头特效
            BattleMgr.Ins.uiBattle.Boom.SetActive(true);
            BattleMgr.Ins.uiBattle.Boom.GetComponent<Animation>().Play();
            BattleMgr.Ins.uiBattle.Boom.GetComponent<TweenAlpha>().ResetToBeginning();
            BattleMgr.Ins.uiBattle.Boom.GetComponent<TweenAlpha>().PlayForward();
            // Stop then Play restarts each burst even if it is still running from a previous
            // headshot.
            for (int i = 0; i < effect2.Length; ++i)
            {
                effect2[i].Stop();
                effect2[i].Play();
            }
        }
    }

    IEnumerator PlayComboClip(string name, float delay)
    {
        // isPlayCombo drops any combo clip requested within 1 s of the previous one starting, so
        // quick kills do not stack sounds.
        if (!isPlayCombo)
        {
            Debugger.Log("ComboClipTime:" + Time.time);
            isPlayCombo = true;
            SoundMgr.Instance.PlayClip(name);
            yield return new WaitForSeconds(delay);
            isPlayCombo = false;
            Client.StopMonoCoroutine(PlayComboClip(name, delay));
        }
    }

    void OnEnemyDamage(Agent target, AgentActionInjury info)
    {
        var attr = target.BlackBoard.ModelData.EAttr;
        // The boss is matched by attr.id, and the target is cast to AgentHuman to reach its
        // Renderer material.
        if (attr.id == 200022)
        {
            if (!BossOn)
            {
                BossOn = true;
                AgentHuman tg = target as AgentHuman;
                // Red rim on the first hit; the timer callback clears BossOn and sets the rim back
                // to black 0.5 s later.
                tg.Renderer.material.SetColor("_RimColor", new Color32(255, 0, 0, 8));
                bossTarget = tg;
                if (bossTakeDamage == null)
                    bossTakeDamage = Timer.Instance.Add(0.5f, 1, () =>
                    {
                        BossOn = false;
                        bossTarget.Renderer.material.SetColor("_RimColor", new Color32(0, 0, 0, 8));
                    });
                else
                    Timer.Instance.Reset(bossTakeDamage, 0.5f, 1);
            }
        }
        else if (attr.id == 200031)
        {
            if (!DoorOn)
            {
                DoorOn = true;
                // The door has no AgentHuman cast, so its first child Renderer gets the tint.
                target.GetComponentInChildren<Renderer>().material.SetColor("_RimColor", new Color32(255, 0, 0, 8));
                doorTarget = target;
                if (doorTakeDamage == null)
                    doorTakeDamage = Timer.Instance.Add(0.5f, 1, () =>
                    {
                        DoorOn = false;
                        doorTarget.GetComponentInChildren<Renderer>().material.SetColor("_RimColor", new Color32(0, 0, 0, 8));
                    });
                else
                    Timer.Instance.Reset(doorTakeDamage, 0.5f, 1);
            }
        }

        //判断是否是车
        if (target.Team == TeamType.Good && target.AgentType == EAgentType.Tank)
        {
            // The tank's bar is refreshed with current and maximum health on every hit, whoever
            // the attacker is.
            BattleMgr.Ins.uiBattle.bloodCar.Init(attr.name, target.BlackBoard.Health, attr.hp);
            // Stage two, at or below a third of max health, hides the first damage effect and
            // starts the second.
            if(second && target.BlackBoard.Health / attr.hp <= 0.33f)
            {
                second = false;
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun1").gameObject.SetActive(false);
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun1").GetComponentInChildren<ParticleSystem>().Stop();
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun2").gameObject.SetActive(true);
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun2").GetComponentInChildren<ParticleSystem>().Stop();
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun2").GetComponentInChildren<ParticleSystem>().Play();
            }    
            // Stage one starts the first effect between a third and two thirds; a hit that takes
            // health straight below a third skips it.
            if (first && target.BlackBoard.Health / attr.hp <= 0.66f && target.BlackBoard.Health / attr.hp > 0.33f)
            {
                first = false;
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun1").gameObject.SetActive(true);
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun1").GetComponentInChildren<ParticleSystem>().Stop();
                target.Transform.Find("Body_New/caikuangche/ef_caikuangche_poshun1").GetComponentInChildren<ParticleSystem>().Play();
            }

            // The bar becomes visible on the first hit the tank takes.
            if (!BattleMgr.Ins.uiBattle.bloodCar.gameObject.activeSelf)
            {
                BattleMgr.Ins.uiBattle.bloodCar.gameObject.SetActive(true);
            }
            if (!IsOn)
            {
                IsOn = true;
                target.GetComponentInChildren<Renderer>().material.SetColor("_RimColor", new Color32(255, 0, 0, 8));
                tankTarget = target;
                if (takeDamage == null)
                    takeDamage = Timer.Instance.Add(0.5f, 1, () =>
                    {
                        // The restore is skipped when the tank object has been destroyed.
                        if (tankTarget != null)
                        {
                            IsOn = false;
                            tankTarget.GetComponentInChildren<Renderer>().material.SetColor("_RimColor", new Color32(0, 0, 0, 8));
                        }
                    });
                else
                    Timer.Instance.Reset(takeDamage, 0.5f, 1);
            }
        }
        else if (info.Attacker != null && info.Attacker.IsOwner)
        {
            // Hits on the tank never show numbers; other hits by the owning player pop a pooled
            // number the same way kills do.
            if (index >= listSum)
                index = 0;
            numList[index].GetComponent<DamgeNum>().Reset();
            numList[index].text = info.Damage.ToString();

            if (info.DamageType != AgentActionDamageType.Normal)
            {
                numList[index].color = Color.red;
                numList[index].fontStyle = FontStyle.Bold;
                numList[index].characterSize = redSize;
            }
            else
            {
                numList[index].color = Color.white;
                numList[index].fontStyle = FontStyle.Normal;
                numList[index].characterSize = whiteSize;
            }
            numList[index].transform.localScale = Vector3.one * 0.1f;
            numList[index].gameObject.SetActive(true);
            numList[index].GetComponent<DamgeNum>().PlayDotween();
            index++;
        }
    }

    void PlayNumAnim(Agent enemy, UILabel num)
    {
        index++;
        //种造个player相对于exNGUIHUD的相对坐标
        Vector3 screenPos = Camera.main.WorldToScreenPoint(enemy.Transform.position + Vector3.up * 2);
        screenPos.z = 0;
        //发射赋值位置都要把世界坐标系变为exHUD坐标系
        num.transform.localPosition = this.transform.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint(screenPos));
        // Random pop offset in local units: x from -30 to 30, y from 10 to 50.
        float ranX = UnityEngine.Random.Range(-30f, 30f);
        float ranY = UnityEngine.Random.Range(10f, 50f);
        // Scales to 1.5 over 0.25 s, then back to 1; onFinished is cleared first because Begin
        // reuses the same tween component, which would otherwise fire the callback again.
        TweenScale.Begin(num.gameObject, 0.25f, 1.5f * Vector3.one).AddOnFinished(() =>
        {
            num.gameObject.GetComponent<TweenScale>().onFinished.Clear();
            TweenScale.Begin(num.gameObject, 0.25f, Vector3.one);
        });
        TweenPosition.Begin(num.gameObject, 0.25f, num.transform.localPosition + new Vector3(ranX, ranY, 0)).AddOnFinished(delegate ()
        {
            num.gameObject.GetComponent<TweenPosition>().onFinished.Clear();
            // The second leg lasts 0.75–1 s with k = duration / 0.5; for example, duration 0.8,
            // ranX 20 and ranY 30 give k 1.6 and a further move of (32, -78) while the label fades
            // out.
            float duration = UnityEngine.Random.Range(0.75f, 1);
            float k = duration / 0.5f;
            TweenPosition.Begin(num.gameObject, duration, num.transform.localPosition + new Vector3(ranX * k, -ranY * (k + 1), 0));
            TweenAlpha.Begin(num.gameObject, duration, 0).AddOnFinished(() =>
            {
                // After the fade the label is hidden and its tweens are rewound with alpha back at
                // 1, so it can be reused.
                num.gameObject.SetActive(false);
                num.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                num.gameObject.GetComponent<TweenAlpha>().from = 1;
                num.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            });
        });
    }

    public void PlayScore(float score, string type)
    {
        // Increments, then wraps: calls use slots 0, 1, 2, 3 and 4, then slot 0 again, a five-slot
        // cycle whatever listSum is.
        this.indexScore++;
        if (this.indexScore >= 6) this.indexScore = 1;
        TextMesh text = scoreList[indexScore - 1];
        ScoreAnimation(score, type, text);
    }

    void ScoreAnimation(float s,string t, TextMesh num)
    {
        // Turns the text to the camera's forward and places it 60 units ahead, 10 up and 5 left
        // along its own axes, at scale 0.4.
        Vector3 f = GameCamera.Instance.MainCamera.transform.forward;
        num.transform.forward = f;
        num.transform.position = GameCamera.Instance.MainCamera.transform.position + num.transform.forward*60 + num.transform.up *10+num.transform.right*-5;
        num.transform.localScale = Vector3.one * 0.4f;
        // The text is the type label followed by the score, and a headshot score type is drawn
        // red.
        num.text = t + s;
        if (t.CompareTo("爆头积分") == 0) num.color = Color.red;
        num.gameObject.SetActive(true);
        // ShowTime hides the popup after 0.5 s.
        Client.StartMonoCoroutine(ShowTime(num));
    }

    IEnumerator ShowTime(TextMesh text)
    {
        yield return new WaitForSeconds(0.5F);
        // Red from a headshot score is cleared here, because ScoreAnimation only ever sets red and
        // never sets it back.
        text.color = Color.white;
        text.gameObject.SetActive(false);
        Client.StopMonoCoroutine(ShowTime(text));
    }
}
