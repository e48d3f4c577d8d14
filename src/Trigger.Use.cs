using System;
using System.Collections;
using UnityEngine;

public partial class Trigger
{
    [SerializeField]
    private Fog fog = new Fog();

    [SerializeField]
    private MoveToElement[] moveTo = new MoveToElement[0];

    [SerializeField]
    private AttributeTest[] attributeTests = new AttributeTest[0];

    [SerializeField]
    private Damage[] damages = new Damage[0];

    [SerializeField]
    private SendNPCTo[] sendNPCTo = new SendNPCTo[0];

    [SerializeField]
    private GoToElement[] goTo = new GoToElement[0];

    [SerializeField]
    private OpenCloseDoor[] openCloseDoors = new OpenCloseDoor[0];

    [Tooltip("Allume ou éteint les lumières \"lum\"")]
    [SerializeField]
    private OnOffSwitch lumOnOff;

    public virtual void Use(bool byNpc, bool atStart)
    {
        // An NPC uses only what is meant for it; it gets no message or sound when it fails.
        if (byNpc && !canBeUsedByNpc)
        {
            return;
        }
        if (!byNpc && !Inventaire)
        {
            Init();
        }
        bool wasLocked = locked;
        if (!bypassConditions && !CheckConditions(byNpc))
        {
            if (byNpc)
            {
                return;
            }
            // The key was in the inventory: CheckConditions has unlocked the trigger (and used it
            // already with useWhenUnlocked), so there is nothing to refuse.
            if (wasLocked && !locked)
            {
                return;
            }
            int language = PlayerPrefs.GetInt("Language", 0);
            bool showText = !(atStart && noTextIfAtStart);
            if (locked)
            {
                PlaySound(1);
                // A lock that can be picked starts the lockpicking game; it shows its own texts
                // when the player has no lockpick.
                Crochetage crochetage = (Crochetage)GetComponent(typeof(Crochetage));
                if ((bool)crochetage)
                {
                    if (!atStart)
                    {
                        crochetage.SendInfosToPlayer();
                    }
                }
                else if (showText)
                {
                    DisplayTextIfLocked(language);
                }
            }
            else
            {
                if (playSoundIfSwitchesNotMet)
                {
                    PlaySound(1);
                }
                if (textEvenIfNotLocked && showText)
                {
                    DisplayTextIfLocked(language);
                }
            }
            if (addQuestOnlyIfLocked)
            {
                Quests("Add");
            }
            if (addSwitchesEvenIfLocked)
            {
                AddSwitches();
            }
            return;
        }
        // A shop stand sells its item here: the price is taken in gold, then the stand's
        // InstantiateItem (in instantiateItem through triggerAll) gives the item.
        if ((bool)sShop && !byNpc)
        {
            // Without the price nothing is sold, as in cb's buy branch; only the locked sound plays.
            if (!Inventaire.Pay(sShop.price))
            {
                PlaySound(1);
                return;
            }
        }
        PlaySound(0);
        Animate();
        // The button is pushed in and the handle turned; Update eases them back.
        if ((bool)butTrans)
        {
            butTrans.localPosition = new Vector3(butPos.x, butPos.y, butPos.z - 0.05f);
        }
        else if ((bool)handleTrans)
        {
            handleTrans.localRotation = handleRot * Quaternion.AngleAxis(45f, Vector3.right);
        }
        if (lumOnOff != OnOffSwitch.DontChange)
        {
            for (int i = 0; i < lum.Length; i++)
            {
                lum[i].enabled = lumOnOff == OnOffSwitch.On;
            }
        }
        if (doors != null)
        {
            for (int j = 0; j < doors.Length; j++)
            {
                if ((bool)doors[j])
                {
                    // Started on the door, so it goes on if this trigger is destroyed after use.
                    doors[j].StartCoroutine(doors[j].Open(true));
                }
            }
        }
        for (int k = 0; k < openCloseDoors.Length; k++)
        {
            Door door = openCloseDoors[k].door;
            if (openCloseDoors[k].openClose == OpenClose.Open)
            {
                door.StrictlyOpen(true);
            }
            else if (openCloseDoors[k].openClose == OpenClose.Close)
            {
                door.Close(true);
            }
            else
            {
                door.StartCoroutine(door.Open(true));
            }
        }
        if (triggers != null)
        {
            for (int l = 0; l < triggers.Length; l++)
            {
                if ((bool)triggers[l])
                {
                    triggers[l].Use();
                }
            }
        }
        if (triggersToUnlock != null)
        {
            for (int m = 0; m < triggersToUnlock.Length; m++)
            {
                if ((bool)triggersToUnlock[m])
                {
                    triggersToUnlock[m].Unlock(false);
                }
            }
        }
        if (instantiateItem != null)
        {
            for (int n = 0; n < instantiateItem.Length; n++)
            {
                if ((bool)instantiateItem[n])
                {
                    instantiateItem[n].DoThemAll();
                }
            }
        }
        if (breakModel != null)
        {
            for (int i = 0; i < breakModel.Length; i++)
            {
                if ((bool)breakModel[i])
                {
                    breakModel[i].Break();
                }
            }
        }
        if ((bool)sExplosif)
        {
            sExplosif.StartCoroutine(sExplosif.Explode(true));
        }
        // health and mana are recovery ranges (x to y) for the player.
        if (health != Vector2.zero)
        {
            pStats.vie.cur = Mathf.Min(pStats.vie.cur + UnityEngine.Random.Range((int)health.x, (int)health.y), pStats.vie.max);
        }
        if (mana != Vector2.zero)
        {
            pStats.mana.Recup((int)mana.x, (int)mana.y);
        }
        for (int i = 0; i < damages.Length; i++)
        {
            StartCoroutine(WaitAndDamage(damages[i]));
        }
        if (questToAdd != null && questToAdd.Length > 0 && !addQuestOnlyIfLocked)
        {
            Quests("Add");
        }
        if (questToSucceed != null && questToSucceed.Length > 0)
        {
            Quests("Succeed");
        }
        if (switchToAdd != null && switchToAdd.Length > 0)
        {
            if (waitBeforeAddingSwitches > 0f)
            {
                StartCoroutine(WaitAndAddSwitches());
            }
            else
            {
                AddSwitches();
            }
        }
        if (achievementToProgress != -1)
        {
            StaticVariables.mainMenu.ProgressHF(achievementToProgress);
        }
        if (npcNeedingAttention != null)
        {
            for (int i = 0; i < npcNeedingAttention.Length; i++)
            {
                if ((bool)npcNeedingAttention[i])
                {
                    npcNeedingAttention[i].NeedAttention(true);
                }
            }
        }
        if ((bool)openDialog)
        {
            openDialog.Display(true);
        }
        for (int i = 0; i < sendNPCTo.Length; i++)
        {
            sendNPCTo[i].Send();
        }
        for (int i = 0; i < goTo.Length; i++)
        {
            // The GoTo component eases its object to the new position from its next Update.
            goTo[i].sGoTo.targetPos = goTo[i].targetPos;
            goTo[i].sGoTo.enabled = true;
        }
        for (int i = 0; i < moveTo.Length; i++)
        {
            if ((bool)moveTo[i].trans)
            {
                moveTo[i].trans.position += moveTo[i].addPosition;
            }
        }
        if (setActive != null)
        {
            for (int i = 0; i < setActive.Length; i++)
            {
                if ((bool)setActive[i])
                {
                    setActive[i].SetActive(true);
                }
            }
        }
        if (setInactive != null)
        {
            for (int i = 0; i < setInactive.Length; i++)
            {
                if ((bool)setInactive[i])
                {
                    setInactive[i].SetActive(false);
                }
            }
        }
        if (blink)
        {
            pStats.Blink();
        }
        // SetAmbient leaves the ambient alone at -1 and the fog alone when it is not enabled.
        SetAmbient();
        if (sequenceurs != null)
        {
            for (int i = 0; i < sequenceurs.Length; i++)
            {
                sequenceurs[i].TriggerActivated(base.gameObject, true);
            }
        }
        // Remove gives false and changes nothing when the key is no longer in the inventory.
        if (destroyKey && !byNpc && keySystemName != string.Empty)
        {
            Inventaire.Remove(keySystemName, true, false);
        }
        if (lockAfterUse)
        {
            Lock(true);
        }
        if (destroyAfterUse)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// withKey is true when the key was found in the inventory; the padlock then falls off. A
    /// picked lock (Crochetage) throws its padlock itself. Only a locked trigger unlocks, so
    /// triggers that unlock each other stop there.
    /// </summary>
    public virtual void Unlock(bool withKey)
    {
        if (!locked)
        {
            return;
        }
        Lock(false);
        PlaySound(2);
        Transform padlock = base.transform.Find("Cadenas");
        if (withKey && (bool)padlock)
        {
            padlock.parent = null;
            ((Collider)padlock.GetComponent(typeof(Collider))).enabled = true;
            padlock.gameObject.AddComponent(typeof(Rigidbody));
        }
        if (setActiveWhenUnlocked)
        {
            base.gameObject.SetActive(true);
        }
        if (triggersToUnlock != null)
        {
            for (int i = 0; i < triggersToUnlock.Length; i++)
            {
                if ((bool)triggersToUnlock[i])
                {
                    triggersToUnlock[i].Unlock(false);
                }
            }
        }
        if (useWhenUnlocked)
        {
            Use();
        }
    }

    /// <summary>
    /// id 0 is the open sound, 1 the locked one and 2 the unlocked one. A missing clip plays
    /// nothing.
    /// </summary>
    public virtual void PlaySound(int id)
    {
        if ((bool)audioS && sons != null && id < sons.Length && (bool)sons[id])
        {
            // Volume setting is stored as 0..10 (default 7 gives 0.7), as Door plays it.
            audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7) / 10f;
            audioS.PlayOneShot(sons[id]);
        }
    }

    /// <summary>
    /// Plays animTriggerIfNotOpen while not opened (when set), otherwise animTrigger, on this
    /// object's animators or the root's with applyOnRoot. Furniture opens and closes in turn;
    /// anything else stays opened after its first use.
    /// </summary>
    public virtual void Animate()
    {
        Animator animator = anim;
        AnimatorManager animatorManager = animManager;
        if (applyOnRoot)
        {
            animator = (Animator)base.transform.root.GetComponent(typeof(Animator));
            animatorManager = (AnimatorManager)base.transform.root.GetComponent(typeof(AnimatorManager));
        }
        string triggerName = animTrigger;
        if (!opened && animTriggerIfNotOpen != string.Empty)
        {
            triggerName = animTriggerIfNotOpen;
        }
        if (openCloseFurniture)
        {
            opened = !opened;
        }
        else
        {
            opened = true;
        }
        if (triggerName == string.Empty)
        {
            return;
        }
        if ((bool)animatorManager)
        {
            animatorManager.SetTrigger(triggerName);
        }
        else if ((bool)animator)
        {
            animator.SetTrigger(triggerName);
        }
    }

    /// <summary>
    /// textOSPosition -1 shows the lines as tips; 0 to 2 puts them on the quest lines from that
    /// one down.
    /// </summary>
    public virtual void DisplayTextIfLocked(int language)
    {
        string[] lines = textIfLockedEn;
        if (language == 1)
        {
            lines = textIfLockedFr;
        }
        if (lines == null || lines.Length == 0)
        {
            return;
        }
        if (textOSPosition == -1)
        {
            OSMessage.DisplayTips(lines);
        }
        else
        {
            for (int i = 0; i < lines.Length; i++)
            {
                OSMessage.StartCoroutine(OSMessage.DisplayText(lines[i], textOSPosition + i));
            }
        }
    }

    private IEnumerator WaitAndDamage(Damage damage)
    {
        if (damage.delay > 0f)
        {
            yield return new WaitForSeconds(damage.delay);
        }
        // The float Range includes both ends; the cast truncates, as InstantiateItem's loot does.
        pStats.TakeDamage((int)UnityEngine.Random.Range(damage.amount.x, damage.amount.y), damage.type, string.Empty, base.transform, Vector2.zero, Vector2.zero);
    }
}
