/*
 * Plays an enchant-result animation as a chain of coroutines, each of which starts the next when
 * it finishes. ActionStart opens the main equipment slot, and ActionSoureOpen pops the source
 * slots one at a time. ActionItemCombin spins the source list and scales it away, ActionResult
 * shows the light and success text, and ActionExpUp fills the exp bar once per level gained. Every
 * step is timed from Time.time deltas, and soureItemIndex is the shared cursor that tells each
 * ActionSoureOpen call which slot comes next. OnStopAllCoroutinesClick cuts the chain short, using
 * skip, isLevelAction and resultLightObj to decide what to clean up and replay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EffecEnchantEquip_base : EffectSmithy_base
{
    public EquipSlot_tk2d mainEquipSlot;
    /// <summary>
    /// Seconds for the main slot's scale-and-fade opening; the light effect spawns once this time
    /// is exceeded.
    /// </summary>
    public float mainEquipOpenTime;
    /// <summary>
    /// Pause after the main slot opens and before the first source slot starts.
    /// </summary>
    public float openItemDelayTime;
    /// <summary>
    /// Cursor into soureSlotList shared across the chained ActionSoureOpen calls; each call
    /// advances it once, after its own slot finishes.
    /// </summary>
    protected int soureItemIndex = 0;
    /// <summary>
    /// Number of source slots to pop before combining; ActionStart opens slot 0 whatever this value
    /// is, so soureSlotList must hold at least one entry, and at least this many.
    /// </summary>
    public int soureItemCount;
    public List<SoureSlot_tk2d> soureSlotList = new List<SoureSlot_tk2d>();
    public float soureItemDelayTime;
    public Transform tranSoureList;

    /// <summary>
    /// The first pop runs between startScale and endScale; the bounce then runs between endScale
    /// and upScale and back, and each half lasts upEndTime.
    /// </summary>
    public Vector3 startScale;
    public Vector3 endScale;
    public Vector3 upScale;
    public float scaleEndTime;
    public float upEndTime = 0.1f;

    /// <summary>
    /// ActionExpUp raises level by one per exp-bar cycle and stops only when level equals levelUp,
    /// so levelUp must be greater than level when that step begins.
    /// </summary>
    public int level;
    public int levelUp;
    public tk2dUIProgressBar progressBarExp;
    public GameObject objLevleUp;

    /// <summary>
    /// Seconds that one exp-bar fill takes; levelUpDelayTime is the pause after the last level-up.
    /// </summary>
    public float levelUpSeepdTime = 0.2f;
    public float levelUpDelayTime = 0.2f;

    protected bool isLight;
    /// <summary>
    /// skip is set by the skip click and cleared only by ActionStart; isLevelAction marks that
    /// ActionExpUp has begun, so a skip after that point does not replay the result.
    /// </summary>
    protected bool skip;
    protected bool isLevelAction;
    /// <summary>
    /// Light effect from ActionResult, kept so that a skip can destroy it, because stopping the
    /// coroutine also stops its own timed destroy.
    /// </summary>
    private GameObject resultLightObj;

    /// <summary>
    /// A value of 2 selects the GREAT success text in ActionResult; any other value shows the plain
    /// text.
    /// </summary>
    protected int success = 1;

    protected override IEnumerator ActionStart()
    {
        // jingle play
        SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipEnchantResult);
        // Clears the skip guard so that OnStopAllCoroutinesClick works again for this run.
        skip = false;
        mainEquipSlot.gameObject.SetActive(true);
        // The scale starts at zero, so the slot stays invisible until the open loop drives it.
        mainEquipSlot.transform.localPosition = Vector3.zero;
        mainEquipSlot.transform.localScale = Vector3.zero;

        Transform tran = mainEquipSlot.transform;

        float startTime = Time.time;

        Color targetColor = Color.white;
        Color starColor = new Color(1f, 1f, 1f, 0f);
        while (true)
        {
            // Scale and colour both measure this elapsed time against mainEquipOpenTime, so they
            // finish on the same frame.
            float time = Time.time - startTime;
            // ui open
            Define_Action.Scale.Action(tran, time, mainEquipOpenTime, Vector3.one, Vector3.zero);
            // fade in
            Color color = Define_Action.ColorAction.CommonAction(time, mainEquipOpenTime, targetColor, starColor);
            mainEquipSlot.SetColor(color);

            if (time > mainEquipOpenTime)
            {
                SlotEffectLoad(tran, "SHOP_ENCHANT_ITEM_LIGHT");
                break;
            }
            yield return null;
        }

        startTime = Time.time;

        while (true)
        {
            float time = Time.time - startTime;
            if (time > openItemDelayTime)
            {
                break;
            }
            yield return null;
        }
        // Opens the first source slot; ActionSoureOpen then starts itself for each later slot.
        StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));
    }

    /// <summary>
    /// Pops one source slot in three timed phases (grow, bounce, hold), then advances
    /// soureItemIndex and starts either the next slot's coroutine or ActionItemCombin.
    /// </summary>
    protected IEnumerator ActionSoureOpen(SoureSlot_tk2d _soureSlot)
    {
        SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.PlateOpJound);
        _soureSlot.gameObject.SetActive(true);
        float startTime = Time.time;
        bool up = true;

        while (true)
        {
            float time = Time.time - startTime;

            Define_Action.Scale.Action(_soureSlot.transform, time, scaleEndTime, endScale, startScale);

            if (time > scaleEndTime)
            {
                break;
            }
            yield return null;
        }
        while (true)
        {
            float time = Time.time - startTime;

            if (up)
            {
                // When the scale helper returns false, that half is treated as done, and startTime
                // is reset so the down half is timed from zero.
                if (!Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, upScale, endScale))
                {
                    startTime = Time.time;
                    up = false;
                }
            }
            else
            {
                if (!Define_Action.Scale.Action(_soureSlot.transform, time, upEndTime, endScale, upScale))
                {
                    SlotEffectLoad(_soureSlot.transform, "SHOP_ENCHANT_ITEM_LIGHT");
                    break;
                }
            }
            yield return null;
        }
        // startTime was last reset when the down half began, so this hold counts from there and
        // not from the end of the bounce.
        while (true)
        {
            float time = Time.time - startTime;
            if (time > soureItemDelayTime)
            {
                break;
            }
            yield return null;
        }


        soureItemIndex++;

        // Example: with soureItemCount 3, slots 0, 1 and 2 run, and once the index reaches 3 the
        // chain hands off to the combine step.
        if (soureItemIndex < soureItemCount)
        {
            StartCoroutine(ActionSoureOpen(soureSlotList[soureItemIndex]));
        }
        else
        {
            StartCoroutine(ActionItemCombin());
        }
    }

    /// <summary>
    /// Waits one second, then fires an effect on every entry of soureSlotList, not only the first
    /// soureItemCount. It then spins tranSoureList in 0.5 s turns while scaling it over 1 s; when
    /// the scale ends, all slots are hidden and ActionResult starts.
    /// </summary>
    protected IEnumerator ActionItemCombin()
    {
        // soure combin
        SoundManager.Instance.PlayJingleSound((int)BaseSoundController.SoundType.Sound.EquipUpSlot);

        float startTime = Time.time;
        float endTime = 1f;

        float startRotTime = Time.time;
        float endRotTime = 0.5f;

        float delayTime = 1f;

        while (true)
        {
            float time = Time.time - startTime;

            if (time > delayTime)
            {
                break;
            }
            yield return null;
        }

        for (int i = 0; i < soureSlotList.Count; i++)
        {
            SlotEffectLoad(soureSlotList[i].transform, "SHOP_GACHA_EF_MONEY");
        }

        startTime = Time.time;

        while (true)
        {
            float time = Time.time - startRotTime;

            // Each time a turn completes, the rotation timer restarts, so the list keeps spinning
            // until the scale phase ends.
            if (!Define_Action.Rotation.ActionForward(tranSoureList, time, endRotTime, 360f, 0f))
            {
                startRotTime = Time.time;
            }

            time = Time.time - startTime;

            // Only the end of the scale phase ends this loop; the rotation has no end of its own.
            if (!Define_Action.Scale.Action(tranSoureList, time, endTime, Vector3.zero, Vector3.one))
            {
                for (int i = 0; i < soureSlotList.Count; i++)
                {
                    soureSlotList[i].gameObject.SetActive(false);
                }
                break;
            }
            yield return null;
        }
        StartCoroutine(ActionResult());
    }

    /// <summary>
    /// Shows the opening light for 3 s, then after another 0.5 s spawns the highlight, particles
    /// and success text, and starts ActionExpUp.
    /// </summary>
    protected virtual IEnumerator ActionResult()
    {
        isLight = true;
        float startTime = Time.time;
        GameObject effectObj = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_OPEN_LIGHT");
        resultLightObj = effectObj;
        while (true)
        {
            float time = Time.time - startTime;
            if (time > 3f)
            {
                DestroyImmediate(effectObj);
                break;
            }
            yield return null;
        }

        startTime = Time.time;

        while (true)
        {
            float time = Time.time - startTime;

            if (time > 0.5f)
            {
                SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_HIGHLIGHT");
                SlotEffectLoad(mainEquipSlot.transform, "SHOP_ENCHANT_ITEM_PARTICLE");

                // Language 0 uses the _KR text effects and language 2 the plain ones. Any other
                // value spawns no text, and effectObj still refers to the light destroyed above;
                // Unity compares a destroyed object equal to null, so no position is set.
                switch (GameConfig.Language)
                {
                    case 0:
                        effectObj = SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS_GREAT_KR" : "SHOP_ENCHANT_ITEM_SUCCESS_KR");
                        break;
                    case 2:
                        effectObj = SlotEffectLoad(mainEquipSlot.transform, success == 2 ? "SHOP_ENCHANT_ITEM_SUCCESS_GREAT" : "SHOP_ENCHANT_ITEM_SUCCESS");
                        break;
                }
                // Places the text effect 105 units up on its local y axis.
                Vector3 localPosition = new Vector3(0f, 105f, 0f);
                if (effectObj != null)
                    effectObj.transform.localPosition = localPosition;
                break;
            }
            yield return null;
        }
        StartCoroutine(ActionExpUp());
    }
    
    /// <summary>
    /// Shows the exp bar and backlight, then for each level gained fills the bar over
    /// levelUpSeepdTime, plays the level-up sound and effects, and holds 4 s before destroying the
    /// gauge effect and incrementing level. Example: level 3 with levelUp 5 gives two fill cycles.
    /// A final pause of levelUpDelayTime ends the chain.
    /// </summary>
    protected virtual IEnumerator ActionExpUp()
    {
        // Set first, so a skip from here on stops the animation without replaying ActionResult.
        isLevelAction = true;
        progressBarExp.gameObject.SetActive(true);
        float startTime = Time.time;

        Transform tran = SlotEffectLoad(mainEquipSlot.transform, "SHOP_GACHA_EF_ITEM_BACKLIGHT").transform;

        Vector3 localPosition = tran.localPosition;
        
        // Only the z component changes; x and y keep the loaded effect's position.
        localPosition.z = 30f;

        tran.localPosition = localPosition;

        objLevleUp.SetActive(true);

        bool Level_UP_GAUGE = false;
        while (true)
        {
            float time = Time.time - startTime;

            if (!Level_UP_GAUGE)
            {
                progressBarExp.Value = ActionExp(time, levelUpSeepdTime, 1f, 0f);

                if (time > levelUpSeepdTime)
                {
                    Level_UP_GAUGE = true;
                    startTime = Time.time;
                    SoundManager.Instance.PlayJingleSound(5);

                    // tran now refers to the gauge effect, which is what the 4 s branch destroys;
                    // the reference to the backlight is dropped.
                    tran = SlotEffectLoad(progressBarExp.transform, "Level_UP_GAUGE").transform;
                    // The Level_UP effect is removed by its own coroutine after 4 s, or at once if
                    // a skip has already happened.
                    StartCoroutine( ActionObjectDestroyImmediate(SlotEffectLoad(objLevleUp.transform, "Level_UP")));
                    
                }
            }
            else
            {
                if (time > 4f)
                {
                    DestroyImmediate(tran.gameObject);
                    Level_UP_GAUGE = false;
                    level++;

                    // Equality is the only exit; the bar refills from zero on the next cycle
                    // because startTime is reset.
                    if (level == levelUp)
                        break;
                    startTime = Time.time;
                }
            }
            yield return null;
        }


        startTime = Time.time;

        while (true)
        {
            float time = Time.time - startTime;

            if (time > levelUpDelayTime)
            {
                break;
            }

            yield return null;
        }
    }

    protected virtual void OpenInfoPopup()
    {

    }

    /// <summary>
    /// Ignored once skipped. Shows the main item at full size and replays the result only if
    /// the exp action has not started.
    /// </summary>
    public virtual void OnStopAllCoroutinesClick()
    {
        if (skip)
        {
            return;
        }

        // Set before anything else, so repeated clicks return at the guard above.
        skip = true;
        SetUIPanel(0f);
        // Stops whichever step of the chain is running.
        StopAllCoroutines();

        for (int i = 0; i < soureSlotList.Count; i++)
        {
            soureSlotList[i].gameObject.SetActive(false);
        }

        mainEquipSlot.transform.localScale = Vector3.one;
        mainEquipSlot.transform.localPosition = Vector3.zero;
        mainEquipSlot.gameObject.SetActive(true);
        if (resultLightObj != null)
            DestroyImmediate(resultLightObj);
        // Before the exp step, the result is replayed from its start; once ActionExpUp has begun,
        // the screen stays as the skip left it.
        if (!isLevelAction)
        {
            StartCoroutine(ActionResult());
        }
    }

    /// <summary>
    /// Destroys _obj after 4 s, or on the first frame it sees skip as true, whichever comes first.
    /// </summary>
    protected IEnumerator ActionObjectDestroyImmediate(GameObject _obj)
    {
        float startTime = Time.time;
        while (true)
        {
            float time = Time.time - startTime;
            if( skip )
            {
                DestroyImmediate( _obj );
                break;
            }
            
            if( time > 4f )
            {
                DestroyImmediate( _obj );
                break;
            }
            
            yield return null;
        }
    }

}
