/*
 * Plays a gacha-style shop reveal as a chain of Unity coroutines. The chain starts at
 * ActionRemoveUI and then runs through a background fade and zoom, a white flash, the door
 * opening, money icons flying into a kiln, the door closing with a screen shake, smoke chosen by
 * rarity, a result light, and finally the item slots being revealed. Most stages start the next
 * one with StartCoroutine just before they end, so the order of stages is set inside the
 * coroutines themselves. The stages share three counters: iconIndex for money icons, itemOpenIndex
 * for item slots, and skip, which closes the skip window once the result stage begins.
 * OnStopAllCoroutinesClick cuts the chain short and jumps straight to the result light and the
 * item reveal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectGachaBase : SYLayer {
    /// <summary>
    /// Settings for the first background stage; once its animation and optional delay finish, it
    /// hands off to objZoomIn.
    /// </summary>
    public EffectGachaBase.classShopBg objUIRemove;
    public EffectGachaBase.classShopBg objZoomIn;
    public tk2dSlicedSprite spriteWhite;
    public Transform effectObj;
    public Transform addEffect;
    public Animation SHOP_GACHA_MESH_DOOR_BASE;
    public float doorFireTime;
    public float fireMoneyTime;
    /// <summary>
    /// Index into moneyIconName, so it must be 0, 1 or 2, or initObject will throw.
    /// </summary>
    public int moneyType;
    /// <summary>
    /// Number of items revealed. It also sets how many money icons fly, how many slots open, and
    /// which timing and target-position list are used.
    /// </summary>
    public int itemCount;
    /// <summary>
    /// Needs at least itemCount entries, because ActionMoneyMove indexes it by iconIndex up to
    /// itemCount - 1.
    /// </summary>
    public List<tk2dSprite> spriteMoneyIconList = new List<tk2dSprite>();
    /// <summary>
    /// Minimum time the fire-boom effect stays up after each icon lands, counted from when that
    /// effect is spawned.
    /// </summary>
    public float fireBoomTime = 0.5f;
    protected string[] moneyIconName = new string[] { "icon_G", "icon_MS", "icon_D" };
    /// <summary>
    /// Counts the money icons that have reached the kiln. It is raised past itemCount once the
    /// door-close stage has been started.
    /// </summary>
    protected int iconIndex;
    public EffectGachaBase.classMoneyMoveValue moneyMoveValue;
    public EffectGachaBase.classKilnValue kilenValue;
    public float doorCloseDelayTime;
    public float doorCloseTime;
    public float doorSparkTime;
    /// <summary>
    /// Bounds for the random shake offsets of effectObj. ActionSmokeClose widens these fields in
    /// place, so the wider range carries over to later shakes.
    /// </summary>
    public Vector3 randomScreenMax;
    public Vector3 randomScreenMin;
    public int rarity;
    public float smokeTime;
    public float addRandomScreenValue;
    public float addRandomTime;
    public float resultsOpenTime;
    public float lightTime;
    /// <summary>
    /// One slot per revealed item; it must hold at least itemCount entries.
    /// </summary>
    public List<SoureSlot_tk2d> itemSlotList = new List<SoureSlot_tk2d>();
    public float itemOpenTime;
    public float itemOpen1Time;
    public Vector3 item1OpenStartPos;
    public Vector3 item1OpenTargetPos;
    public List<Vector3> item2OpenTargetPos = new List<Vector3>();
    public List<Vector3> item3OpenTargetPos = new List<Vector3>();
    public List<Vector3> item4OpenTargetPos = new List<Vector3>();
    public List<Vector3> item5OpenTargetPos = new List<Vector3>();
    public List<Vector3> item6OpenTargetPos = new List<Vector3>();
    public List<Vector3> item7OpenTargetPos = new List<Vector3>();
    public List<Vector3> item8OpenTargetPos = new List<Vector3>();
    public List<Vector3> item9OpenTargetPos = new List<Vector3>();
    public List<Vector3> item10OpenTargetPos = new List<Vector3>();
    public List<Vector3> item11OpenTargetPos = new List<Vector3>();
    public float itemOpenRunTime;
    public Vector3 itemRunOpenStartPos;
    public Vector3 itemRunOpenSacle;
    /// <summary>
    /// Target list picked by StartItemOpen from item2OpenTargetPos to item11OpenTargetPos; entry i
    /// is where slot i lands.
    /// </summary>
    protected List<Vector3> itemRunPos;
    protected int itemOpenIndex;
    /// <summary>
    /// True once the result stage has begun or a skip has happened; OnStopAllCoroutinesClick then
    /// does nothing.
    /// </summary>
    protected bool skip;
    /// <summary>
    /// Kept in a field rather than a local so that a skip can destroy the smoke spawned by
    /// ActionSmokeClose.
    /// </summary>
    protected GameObject objSmoke;
    public EffectGachaBase() {
    }
    /// <summary>
    /// Resets the view before a run: gives every money icon the sprite picked by moneyType, and
    /// hides all the icons, item slots and both backgrounds.
    /// </summary>
    public void initObject() {
        this.skip = false;
        this.objUIRemove.objShopBg.SetActive(false);
        this.objZoomIn.objShopBg.SetActive(false);
        for (int i = 0; i < this.spriteMoneyIconList.Count; i++) {
            this.spriteMoneyIconList[i].SetSprite(this.moneyIconName[this.moneyType]);
            this.spriteMoneyIconList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < this.itemSlotList.Count; i++) {
            this.itemSlotList[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// First stage: starts the Arena BGM and fades the main and top UI panels from alpha 1 to 0
    /// over 0.3 s, then starts the background stage with zoom-in enabled.
    /// </summary>
    protected IEnumerator ActionRemoveUI() {
        float startTime = Time.time;
        float playColorTime = 0.3f;
        UIPanel mainPanel = SYSceneManager.Instance.m_MainLayer.gameObject.GetComponent<UIPanel>();
        UIPanel topPanel = SYSceneManager.Instance.m_TopLayer.gameObject.GetComponent<UIPanel>();
        SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Arena);
        while (true) {
            float time = Time.time - startTime;
            mainPanel.alpha = this.Action(time, playColorTime, 0f, 1f);
            topPanel.alpha = this.Action(time, playColorTime, 0f, 1f);
            // The loop runs for at least one frame past playColorTime, so both panels finish at
            // exactly 0.
            if (time > playColorTime) {
                mainPanel.alpha = 0f;
                topPanel.alpha = 0f;
                break;
            }
            yield return null;
        }
        base.StartCoroutine(this.ActionGachaBg(this.objUIRemove, true));
    }
    /// <summary>
    /// Hides both NGUI panels by setting their alpha to 0; used by the skip handler.
    /// </summary>
    public void SetUIPanel(float _alpha) {
        UIPanel mainPanel = SYSceneManager.Instance.m_MainLayer.gameObject.GetComponent<UIPanel>();
        UIPanel topPanel = SYSceneManager.Instance.m_TopLayer.gameObject.GetComponent<UIPanel>();
        mainPanel.alpha = 0f;
        topPanel.alpha = 0f;
    }
    /// <summary>
    /// Quarter-sine ease from _actionStar to _actionTarget; note that the target comes before the
    /// start in the argument list. With a duration of 0.3, start 1, target 0 and time 0.15, the
    /// rate is sin(0.785) ≈ 0.707 and the result is 0.293. At or past the duration, it returns the
    /// target exactly.
    /// </summary>
    protected float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar) {
        if (_time < _actionPlayTime) {
            // 1.57 approximates π/2, so the rate rises from 0 to about 1 over the duration, fast
            // at first and slow at the end.
            float rate = Mathf.Sin(_time / _actionPlayTime * 1.57f);
            return rate * (_actionTarget - _actionStar) + _actionStar;
        }
        return _actionTarget;
    }
    /// <summary>
    /// Shows one background, then fades its sprite colour and optionally scales it over
    /// playColorTime, then optionally waits delayTime. When _zoomIn is true, it starts the zoom-in
    /// background with _zoomIn false, so the nesting stops there, and starts the white flash
    /// alongside it.
    /// </summary>
    protected IEnumerator ActionGachaBg(EffectGachaBase.classShopBg _classShopBg, bool _zoomIn) {
        _classShopBg.objShopBg.SetActive(true);
        _classShopBg.spriteShopBg1.color = _classShopBg.starColor;
        float startTime = Time.time;
        float playColorTime = _classShopBg.playColorTime;
        while (true) {
            float time = Time.time - startTime;
            _classShopBg.spriteShopBg1.color = Define_Action.ColorAction.CommonAction(time, playColorTime, _classShopBg.targetColor, _classShopBg.starColor);
            if (_classShopBg.scale) {
                Define_Action.Scale.Action(_classShopBg.objShopBg.transform, time, playColorTime, _classShopBg.targetSclae, _classShopBg.startSclae);
            }
            if (time > playColorTime) {
                break;
            }
            yield return null;
        }
        if (_classShopBg.delay) {
            startTime = Time.time;
            while (Time.time - startTime <= _classShopBg.delayTime) {
                yield return null;
            }
        }
        if (_zoomIn) {
            base.StartCoroutine(this.ActionGachaBg(this.objZoomIn, false));
            base.StartCoroutine(this.Actionwhite());
        }
    }
    /// <summary>
    /// Fades the full-screen white sprite from opaque to transparent over 1.5 s, hides both
    /// backgrounds, and then opens the door.
    /// </summary>
    protected IEnumerator Actionwhite() {
        float startTime = Time.time;
        float playColorTime = 1.5f;
        Color targetColor = new Color(1f, 1f, 1f, 0f);
        while (true) {
            float time = Time.time - startTime;
            this.spriteWhite.color = Define_Action.ColorAction.CommonAction(time, playColorTime, targetColor, Color.white);
            if (time > playColorTime) {
                break;
            }
            yield return null;
        }
        this.objUIRemove.objShopBg.SetActive(false);
        this.objZoomIn.objShopBg.SetActive(false);
        base.StartCoroutine(this.ActionDoorOpen());
    }
    /// <summary>
    /// Plays the door-open clip at triple speed and polls isPlaying each frame until it ends. It
    /// then waits doorFireTime before the money stage.
    /// </summary>
    protected IEnumerator ActionDoorOpen() {
        this.SHOP_GACHA_MESH_DOOR_BASE.Play("SHOP_GACHA_MESH_DOOR_OPEN");
        // Setting the speed after Play still affects this clip, because the animation state being
        // changed is the one now playing.
        this.SHOP_GACHA_MESH_DOOR_BASE["SHOP_GACHA_MESH_DOOR_OPEN"].speed = 3f;
        while (this.SHOP_GACHA_MESH_DOOR_BASE.isPlaying) {
            yield return null;
        }
        float startTime = Time.time;
        while (Time.time - startTime <= this.doorFireTime) {
            yield return null;
        }
        base.StartCoroutine(this.ActionFireMoney());
    }
    /// <summary>
    /// Waits fireMoneyTime, then launches the icon at iconIndex. Each icon starts the next one
    /// itself, so a single launch here is enough.
    /// </summary>
    protected IEnumerator ActionFireMoney() {
        float startTime = Time.time;
        while (Time.time - startTime <= this.fireMoneyTime) {
            yield return null;
        }
        base.StartCoroutine(this.ActionMoneyMove(this.spriteMoneyIconList[this.iconIndex]));
    }
    /// <summary>
    /// Flies one money icon in an arc to the kiln while fading and scaling it, then pulses the kiln
    /// (effectObj) up and back down under a fire-boom effect. The next icon is launched as soon as
    /// this one lands, so flights overlap the previous icon's kiln pulse.
    /// </summary>
    protected IEnumerator ActionMoneyMove(tk2dSprite _spriteMoneyIcon) {
        SoundManager.Instance.PlayJingleSound(0);
        _spriteMoneyIcon.gameObject.SetActive(true);
        Vector3 startSacle = this.moneyMoveValue.startSacle;
        Vector3 targetSacle = this.moneyMoveValue.targetSacle;
        Color starColor = this.moneyMoveValue.starColor;
        Color targetColor = this.moneyMoveValue.targetColor;
        // With 10 or more items, each icon starts from a random entry in startPos for variety;
        // otherwise the first entry is used, so startPos must never be empty.
        int startIndex = this.itemCount >= 10 ? UnityEngine.Random.Range(0, this.moneyMoveValue.startPos.Count) : 0;
        Vector3 startPos = this.moneyMoveValue.startPos[startIndex];
        Vector3 targetPos = this.moneyMoveValue.targetPos;
        // A single item uses the slower playTime; several items use playRunTime.
        float playTime = this.itemCount == 1 ? this.moneyMoveValue.playTime : this.moneyMoveValue.playRunTime;
        _spriteMoneyIcon.color = this.moneyMoveValue.starColor;
        _spriteMoneyIcon.transform.localScale = startSacle;
        _spriteMoneyIcon.transform.localPosition = startPos;

        // The trail effect is parented to the icon and centred on it in x and y, keeping its own
        // z, so it travels with the icon.
        GameObject objMoney = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_MONEY");
        objMoney.transform.parent = _spriteMoneyIcon.transform;
        Vector3 localPositionMoney = objMoney.transform.localPosition;
        localPositionMoney.x = 0f;
        localPositionMoney.y = 0f;
        objMoney.transform.localPosition = localPositionMoney;

        float startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            _spriteMoneyIcon.color = Define_Action.ColorAction.CommonAction(time, playTime, targetColor, starColor);
            Define_Action.Scale.Action(_spriteMoneyIcon.transform, time, playTime, targetSacle, startSacle);
            // The arc reads Time.time directly with startTime, so it stays in step with the colour
            // and scale tweens that use the same start.
            this.ActionCurve(_spriteMoneyIcon.transform, startPos, targetPos, startTime, playTime);
            if (time > playTime) {
                _spriteMoneyIcon.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        playTime = this.itemCount == 1 ? this.kilenValue.playTime : this.kilenValue.playRunTime;
        startSacle = this.kilenValue.startSacle;
        targetSacle = this.kilenValue.targetSacle;
        // The trail is removed once the icon lands; the icon object itself was only hidden.
        UnityEngine.Object.DestroyImmediate(objMoney);

        // Incremented before the kiln pulse, so the following icon flies while this pulse plays.
        this.iconIndex++;
        if (this.iconIndex < this.itemCount) {
            base.StartCoroutine(this.ActionMoneyMove(this.spriteMoneyIconList[this.iconIndex]));
        }

        bool up = true;
        // The boom effect goes under addEffect at the landing point in x and y, with z 0.
        GameObject objFire = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_FIRE_BOOM");
        objFire.transform.parent = this.addEffect;
        Vector3 localPositionFire = objFire.transform.localPosition;
        localPositionFire.x = targetPos.x;
        localPositionFire.y = targetPos.y;
        localPositionFire.z = 0f;
        objFire.transform.localPosition = localPositionFire;

        // The pulse has two phases of playTime each: start to target scale, then swapped back. For
        // example, with playTime 0.3 and fireBoomTime 0.5, the swap happens at 0.3 s, but 0.3 <
        // 0.5, so the loop continues. The second phase ends near 0.6 s and the loop breaks, since
        // 0.6 > 0.5. If fireBoomTime were below playTime, the loop would break right after the
        // swap and skip the down phase.
        bool kilenValueAction = true;
        float startFireBoomTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Scale.Action(this.effectObj, time, playTime, targetSacle, startSacle);
            if (time > playTime) {
                if (kilenValueAction) {
                    if (up) {
                        startTime = Time.time;
                        up = false;
                        startSacle = this.kilenValue.targetSacle;
                        targetSacle = this.kilenValue.startSacle;
                    } else {
                        kilenValueAction = false;
                    }
                }
                // The exit is only checked once the current phase has passed playTime, so the boom
                // always lasts at least one full phase.
                if (Time.time - startFireBoomTime > this.fireBoomTime) {
                    break;
                }
            }
            yield return null;
        }
        UnityEngine.Object.DestroyImmediate(objFire);

        // Several icon coroutines can reach this point after iconIndex has hit itemCount. The
        // first one to get here starts the door close and bumps iconIndex past itemCount, so the
        // close starts only once.
        if (this.iconIndex == this.itemCount) {
            base.StartCoroutine(this.ActionDoorClose());
            this.iconIndex++;
        }
    }
    /// <summary>
    /// After doorCloseDelayTime, plays the close clip at triple speed and jitters effectObj to a
    /// new random offset every frame until the clip ends. It then shows the close spark for
    /// doorSparkTime and moves on to the smoke stage.
    /// </summary>
    protected IEnumerator ActionDoorClose() {
        float startTime = Time.time;
        while (Time.time - startTime <= this.doorCloseDelayTime) {
            yield return null;
        }
        SoundManager.Instance.PlayJingleSound(2);
        this.SHOP_GACHA_MESH_DOOR_BASE.Play("SHOP_GACHA_MESH_DOOR_CLOSE");
        this.SHOP_GACHA_MESH_DOOR_BASE["SHOP_GACHA_MESH_DOOR_CLOSE"].speed = 3f;

        Vector3 localPosition = this.effectObj.localPosition;
        Vector3 randomPosition = localPosition;
        while (true) {
            randomPosition.x = UnityEngine.Random.Range(this.randomScreenMin.x, this.randomScreenMax.x);
            randomPosition.y = UnityEngine.Random.Range(this.randomScreenMin.y, this.randomScreenMax.y);
            this.effectObj.localPosition = randomPosition;
            if (!this.SHOP_GACHA_MESH_DOOR_BASE.isPlaying) {
                // The pre-shake position is restored on the frame the clip is seen to stop.
                this.effectObj.localPosition = localPosition;
                break;
            }
            yield return null;
        }

        GameObject objSpark = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_CLOSE");
        objSpark.transform.parent = this.addEffect;
        Vector3 localPositionSpark = objSpark.transform.localPosition;
        localPositionSpark.x = 0f;
        localPositionSpark.y = 0f;
        localPositionSpark.z = -100f;
        objSpark.transform.localPosition = localPositionSpark;

        startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            // During the spark, effectObj is held at the last random offset picked in the shake
            // loop.
            this.effectObj.localPosition = randomPosition;
            if (time > this.doorSparkTime) {
                UnityEngine.Object.DestroyImmediate(objSpark);
                break;
            }
            yield return null;
        }
        base.StartCoroutine(this.ActionSmokeClose());
    }
    /// <summary>
    /// Spawns smoke by rarity (0 white, 1 blue, any other value red) and shakes effectObj for
    /// smokeTime. It then shakes with a growing range until resultsOpenTime, destroys the smoke,
    /// restores the position, and starts the result stage.
    /// </summary>
    protected IEnumerator ActionSmokeClose() {
        float startTime = Time.time;
        SoundManager.Instance.PlayJingleSound(3);
        if (this.rarity == 0) {
            this.objSmoke = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_SMOKE_WHITE");
        } else if (this.rarity == 1) {
            this.objSmoke = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_SMOKE_BLUE");
        } else {
            this.objSmoke = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_SMOKE_RED");
        }
        this.objSmoke.transform.parent = this.addEffect;
        Vector3 localPositionSmoke = this.objSmoke.transform.localPosition;
        localPositionSmoke.x = 0f;
        localPositionSmoke.y = 0f;
        localPositionSmoke.z = -100f;
        this.objSmoke.transform.localPosition = localPositionSmoke;

        Vector3 localPosition = this.effectObj.localPosition;
        Vector3 randomPosition = localPosition;
        while (true) {
            float time = Time.time - startTime;
            randomPosition.x = UnityEngine.Random.Range(this.randomScreenMin.x, this.randomScreenMax.x);
            randomPosition.y = UnityEngine.Random.Range(this.randomScreenMin.y, this.randomScreenMax.y);
            this.effectObj.localPosition = randomPosition;
            if (time > this.smokeTime) {
                this.effectObj.localPosition = localPosition;
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        float startAddTime = Time.time;
        while (true) {
            // Every addRandomTime seconds, both bounds move out by addRandomScreenValue on each
            // axis. For example, with min -2, max 2, a step of 1 and an interval of 0.1 s, the
            // range is -5 to 5 after about 0.3 s.
            if (Time.time - startAddTime > this.addRandomTime) {
                startAddTime = Time.time;
                this.randomScreenMin.x -= this.addRandomScreenValue;
                this.randomScreenMin.y -= this.addRandomScreenValue;
                this.randomScreenMax.x += this.addRandomScreenValue;
                this.randomScreenMax.y += this.addRandomScreenValue;
            }
            randomPosition.x = UnityEngine.Random.Range(this.randomScreenMin.x, this.randomScreenMax.x);
            randomPosition.y = UnityEngine.Random.Range(this.randomScreenMin.y, this.randomScreenMax.y);
            this.effectObj.localPosition = randomPosition;
            if (Time.time - startTime > this.resultsOpenTime) {
                UnityEngine.Object.DestroyImmediate(this.objSmoke);
                this.effectObj.localPosition = localPosition;
                break;
            }
            yield return null;
        }
        base.StartCoroutine(this.ActionResult());
    }
    /// <summary>
    /// Marks skipping as closed, then shows an opening light for lightTime while the door reopens
    /// at triple speed. It then spawns a lasting backlight under addEffect and starts the item
    /// reveal.
    /// </summary>
    protected virtual IEnumerator ActionResult() {
        this.skip = true;
        GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_OPEN_LIGHT");
        objLight.transform.parent = this.addEffect;
        Vector3 localPositionLight = objLight.transform.localPosition;
        localPositionLight.x = 0f;
        localPositionLight.y = 0f;
        localPositionLight.z = -60f;
        objLight.transform.localPosition = localPositionLight;

        this.SHOP_GACHA_MESH_DOOR_BASE.Play("SHOP_GACHA_MESH_DOOR_OPEN");
        this.SHOP_GACHA_MESH_DOOR_BASE["SHOP_GACHA_MESH_DOOR_OPEN"].speed = 3f;

        float startTime = Time.time;
        while (true) {
            if (Time.time - startTime > this.lightTime) {
                UnityEngine.Object.DestroyImmediate(objLight);
                break;
            }
            yield return null;
        }

        GameObject objBackLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_ITEM_BACKLIGHT");
        objBackLight.transform.parent = this.addEffect;
        Vector3 localPositionBackLight = objBackLight.transform.localPosition;
        localPositionBackLight.x = 0f;
        localPositionBackLight.y = 0f;
        localPositionBackLight.z = -60f;
        objBackLight.transform.localPosition = localPositionBackLight;

        this.StartItemOpen();
    }
    /// <summary>
    /// Picks the reveal path. With more than one item, it selects the target list for that count
    /// and opens the slot at itemOpenIndex; each slot then opens the next. A single item uses the
    /// one-item path. For counts above 11, itemRunPos keeps whatever value it already had.
    /// </summary>
    private void StartItemOpen() {
        if (this.itemCount > 1) {
            switch (this.itemCount) {
                case 2: this.itemRunPos = this.item2OpenTargetPos; break;
                case 3: this.itemRunPos = this.item3OpenTargetPos; break;
                case 4: this.itemRunPos = this.item4OpenTargetPos; break;
                case 5: this.itemRunPos = this.item5OpenTargetPos; break;
                case 6: this.itemRunPos = this.item6OpenTargetPos; break;
                case 7: this.itemRunPos = this.item7OpenTargetPos; break;
                case 8: this.itemRunPos = this.item8OpenTargetPos; break;
                case 9: this.itemRunPos = this.item9OpenTargetPos; break;
                case 10: this.itemRunPos = this.item10OpenTargetPos; break;
                case 11: this.itemRunPos = this.item11OpenTargetPos; break;
            }
            base.StartCoroutine(this.ActionItemRunOpen(this.itemSlotList[this.itemOpenIndex], this.itemRunPos[this.itemOpenIndex]));
        } else {
            base.StartCoroutine(this.ActionItem1Open(this.itemSlotList[this.itemOpenIndex]));
        }
    }
    /// <summary>
    /// Single-item reveal: grows the slot from zero scale at item1OpenStartPos to full size at
    /// item1OpenTargetPos, attaches a backlight, holds for 2 s, slides the slot to (-264, 0), and
    /// then calls OpenInfoPopup.
    /// </summary>
    protected virtual IEnumerator ActionItem1Open(SoureSlot_tk2d _equipSlot_tk2d) {
        Transform slotTransform = _equipSlot_tk2d.transform;
        _equipSlot_tk2d.gameObject.SetActive(true);
        slotTransform.localPosition = this.item1OpenStartPos;
        slotTransform.localScale = Vector3.zero;
        _equipSlot_tk2d.SetColor(Color.white);

        float startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpen1Time, this.item1OpenTargetPos, this.item1OpenStartPos);
            Define_Action.Scale.Action(slotTransform, time, this.itemOpen1Time, Vector3.one, Vector3.zero);
            if (time > this.itemOpen1Time) {
                GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_ITEM_BACKLIGHT");
                objLight.transform.parent = slotTransform;
                // The light is placed at (1,1,1) in the slot's local space, with unit scale, so it
                // follows the slot as it moves.
                objLight.transform.localPosition = Vector3.one;
                objLight.transform.localScale = Vector3.one;
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        while (Time.time - startTime <= 2f) {
            yield return null;
        }

        Vector3 infoPos = new Vector3(-264f, 0f);
        startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpen1Time, infoPos, this.item1OpenTargetPos);
            if (time > this.itemOpen1Time) {
                break;
            }
            yield return null;
        }
        this.itemOpenIndex++;
        this.OpenInfoPopup();
    }
    /// <summary>
    /// Reverse of the single-item reveal. On the first frame, the tween takes over from the pre-set
    /// start position, and it then shrinks the slot to zero while moving it back to
    /// item1OpenStartPos. At the end it attaches an enchant light and advances itemOpenIndex.
    /// </summary>
    protected IEnumerator ActionItemClose(SoureSlot_tk2d _equipSlot_tk2d) {
        Transform slotTransform = _equipSlot_tk2d.transform;
        _equipSlot_tk2d.gameObject.SetActive(true);
        slotTransform.localPosition = this.item1OpenStartPos;
        slotTransform.localScale = Vector3.zero;

        float startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpen1Time, this.item1OpenStartPos, this.item1OpenTargetPos);
            Define_Action.Scale.Action(slotTransform, time, this.itemOpen1Time, Vector3.zero, Vector3.one);
            if (time > this.itemOpen1Time) {
                GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_ENCHANT_ITEM_LIGHT");
                objLight.transform.parent = slotTransform;
                objLight.transform.localPosition = Vector3.one;
                objLight.transform.localScale = Vector3.one;
                break;
            }
            yield return null;
        }
        this.itemOpenIndex++;
    }
    /// <summary>
    /// Multi-item reveal of one slot: flies it from itemRunOpenStartPos to _pos while scaling it
    /// from zero to itemRunOpenSacle, then attaches an enchant light. Slots open one after another,
    /// because each starts the next only after its own tween ends.
    /// </summary>
    protected IEnumerator ActionItemRunOpen(SoureSlot_tk2d _equipSlot_tk2d, Vector3 _pos) {
        Transform slotTransform = _equipSlot_tk2d.transform;
        _equipSlot_tk2d.gameObject.SetActive(true);

        float startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpenRunTime, _pos, this.itemRunOpenStartPos);
            Define_Action.Scale.Action(slotTransform, time, this.itemOpenRunTime, this.itemRunOpenSacle, Vector3.zero);
            if (time > this.itemOpenRunTime) {
                GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_ENCHANT_ITEM_LIGHT");
                objLight.transform.parent = slotTransform;
                objLight.transform.localPosition = Vector3.one;
                objLight.transform.localScale = Vector3.one;
                break;
            }
            yield return null;
        }

        this.itemOpenIndex++;
        if (this.itemOpenIndex < this.itemCount) {
            base.StartCoroutine(this.ActionItemRunOpen(this.itemSlotList[this.itemOpenIndex], this.itemRunPos[this.itemOpenIndex]));
        } else {
            // Reset to 0 so that ActionItemRunClose hands the first slot to the final result
            // display.
            this.itemOpenIndex = 0;
            startTime = Time.time;
            while (Time.time - startTime <= 2f) {
                yield return null;
            }
            base.StartCoroutine(this.ActionItemRunClose());
        }
    }
    /// <summary>
    /// Moves _tran along an arc rather than a straight line, and returns true while the arc is
    /// unfinished. The arc centre is the midpoint of the two ends moved down one unit in y, so the
    /// two offsets can never be exact opposites. Vector3.Slerp then turns and rescales the start
    /// offset into the target offset. Unity clamps the Slerp factor to 0..1, so once the play time
    /// has passed, the position stays at the target. Only x and y are written; z is left as it was.
    /// </summary>
    protected bool ActionCurve(Transform _tran, Vector3 _startPos, Vector3 _targetPos, float _startTime, float _playTime) {
        Vector3 position = _tran.localPosition;
        Vector3 center = (_startPos + _targetPos) * 0.5f;
        center += new Vector3(0f, -1f, 0f);
        Vector3 startOffset = _startPos - center;
        Vector3 targetOffset = _targetPos - center;
        float rate = (Time.time - _startTime) / _playTime;
        Vector3 curvePos = Vector3.Slerp(startOffset, targetOffset, rate) + center;
        position.x = curvePos.x;
        position.y = curvePos.y;
        // The write is skipped when the computed x prints as NaN, so a bad rate cannot leave the
        // transform with a NaN position.
        if (position.x.ToString().CompareTo("NaN") != 0) {
            _tran.localPosition = position;
        }
        return rate < 1f;
    }
    /// <summary>
    /// Fades every slot from white to transparent over itemOpenRunTime, hides them all, and then
    /// shows the slot at itemOpenIndex (0 at this point) as the final result.
    /// </summary>
    protected IEnumerator ActionItemRunClose() {
        float startTime = Time.time;
        Color targetColor = new Color(1f, 1f, 1f, 0f);
        Color starColor = Color.white;
        while (true) {
            float time = Time.time - startTime;
            for (int i = 0; i < this.itemSlotList.Count; i++) {
                // The colour depends only on time, so every slot gets the same value on each
                // frame.
                Color color = Define_Action.ColorAction.CommonAction(time, this.itemOpenRunTime, targetColor, starColor);
                this.itemSlotList[i].SetColor(color);
            }
            if (time > this.itemOpenRunTime) {
                for (int i = 0; i < this.itemSlotList.Count; i++) {
                    this.itemSlotList[i].gameObject.SetActive(false);
                }
                break;
            }
            yield return null;
        }
        base.StartCoroutine(this.ActionItemRunResult(this.itemSlotList[this.itemOpenIndex]));
    }
    /// <summary>
    /// Fades one slot from transparent to white over itemOpenRunTime and then hides it.
    /// </summary>
    protected IEnumerator ActionItemRunResultClose(SoureSlot_tk2d _equipSlot_tk2d) {
        float startTime = Time.time;
        Color targetColor = Color.white;
        Color starColor = new Color(1f, 1f, 1f, 0f);
        while (true) {
            float time = Time.time - startTime;
            Color color = Define_Action.ColorAction.CommonAction(time, this.itemOpenRunTime, targetColor, starColor);
            _equipSlot_tk2d.SetColor(color);
            if (time > this.itemOpenRunTime) {
                _equipSlot_tk2d.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
        yield break;
    }
    /// <summary>
    /// Same grow, hold and slide motion as the single-item reveal, but with no backlight and no
    /// OpenInfoPopup call; it only advances itemOpenIndex.
    /// </summary>
    protected virtual IEnumerator ActionItemRunResult(SoureSlot_tk2d _equipSlot_tk2d) {
        Transform slotTransform = _equipSlot_tk2d.transform;
        _equipSlot_tk2d.gameObject.SetActive(true);
        slotTransform.localPosition = this.item1OpenStartPos;
        slotTransform.localScale = Vector3.zero;
        _equipSlot_tk2d.SetColor(Color.white);

        float startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpen1Time, this.item1OpenTargetPos, this.item1OpenStartPos);
            Define_Action.Scale.Action(slotTransform, time, this.itemOpen1Time, Vector3.one, Vector3.zero);
            if (time > this.itemOpen1Time) {
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        while (Time.time - startTime <= 2f) {
            yield return null;
        }

        Vector3 infoPos = new Vector3(-264f, 0f);
        startTime = Time.time;
        while (true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(slotTransform, time, this.itemOpen1Time, infoPos, this.item1OpenTargetPos);
            if (time > this.itemOpen1Time) {
                break;
            }
            yield return null;
        }
        this.itemOpenIndex++;
    }
    /// <summary>
    /// Switches the BGM away from the Arena track: Main when the scene manager reports the main
    /// layer, BlackSmith otherwise.
    /// </summary>
    protected virtual void OpenInfoPopup() {
        if (SYSceneManager.Instance.nowLayerIndex == Layer_Index.Main) {
            SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Main);
        } else {
            SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.BlackSmith);
        }
    }
    /// <summary>
    /// Skip handler. It is ignored once skip is set, which happens at the result stage or after a
    /// first skip. Otherwise it stops every coroutine on this behaviour, hides the UI panels,
    /// backgrounds, money icons, white flash and door, stops effect sounds and loop 1, re-centres
    /// effectObj, destroys any smoke, and jumps to ActionSkipResult.
    /// </summary>
    public void OnStopAllCoroutinesClick() {
        if (this.skip) {
            return;
        }
        this.skip = true;
        base.StopAllCoroutines();
        this.SetUIPanel(0f);
        this.objUIRemove.objShopBg.SetActive(false);
        this.objZoomIn.objShopBg.SetActive(false);
        for (int i = 0; i < this.spriteMoneyIconList.Count; i++) {
            this.spriteMoneyIconList[i].gameObject.SetActive(false);
        }
        SoundManager.Instance.StopEffectSound();
        // Resets effectObj to the origin rather than to a saved position, since the shake
        // coroutines that held that position were just stopped.
        this.effectObj.localPosition = Vector3.zero;
        if (this.objSmoke != null) {
            UnityEngine.Object.DestroyImmediate(this.objSmoke);
        }
        this.spriteWhite.gameObject.SetActive(false);
        this.objUIRemove.objShopBg.gameObject.SetActive(false);
        this.SHOP_GACHA_MESH_DOOR_BASE.gameObject.SetActive(false);
        SoundManager.Instance.PlayEffectSoundLoopStop(1, false);
        base.StartCoroutine(this.ActionSkipResult());
    }
    /// <summary>
    /// Skip path to the reveal: shows the opening light for lightTime, then starts the item reveal
    /// from the current itemOpenIndex, without reopening the door or adding the backlight.
    /// </summary>
    protected virtual IEnumerator ActionSkipResult() {
        this.skip = true;
        GameObject objLight = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "SHOP_GACHA_EF_OPEN_LIGHT");
        objLight.transform.parent = this.addEffect;
        Vector3 localPositionLight = objLight.transform.localPosition;
        localPositionLight.x = 0f;
        localPositionLight.y = 0f;
        localPositionLight.z = -60f;
        objLight.transform.localPosition = localPositionLight;

        float startTime = Time.time;
        while (true) {
            if (Time.time - startTime > this.lightTime) {
                UnityEngine.Object.DestroyImmediate(objLight);
                break;
            }
            yield return null;
        }

        this.StartItemOpen();
    }
    [Serializable]
    public class classShopBg {
        public GameObject objShopBg;
        public tk2dSprite spriteShopBg1;
        public float playColorTime;
        public Color starColor;
        public Color targetColor;
        public bool scale;
        public Vector3 startSclae;
        public Vector3 targetSclae;
        public bool delay;
        public float delayTime;
        public classShopBg() {
        }
    }
    [Serializable]
    public class classMoneyMoveValue {
        public List<Vector3> startPos;
        public Vector3 targetPos;
        public Vector3 startSacle;
        public Vector3 targetSacle;
        public Color starColor;
        public Color targetColor;
        public float playTime;
        public float playRunTime;
        public classMoneyMoveValue() {
        }
    }
    [Serializable]
    public class classKilnValue {
        public Vector3 startSacle;
        public Vector3 targetSacle;
        public float playTime;
        public float playRunTime;
        public classKilnValue() {
        }
    }
}
