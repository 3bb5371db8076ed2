/*
 * Drives one skill slot of the skill UI in one of two roles, chosen by isDown. With isDown false
 * the slot shows a skill entry and, when clicked, fills the Skill_GUI detail panel and sets its
 * upgrade and specialize buttons. With isDown true it is a bar slot that can be locked, opened
 * with diamonds, or filled by dropping a skill onto it. Skill data is fetched from Skill_Mgr by
 * the Slot number, and a skill's bar positions are kept in its slots list, which OnDrop and
 * OnPress edit before calling Skill_GridMgr.UpdateAllIcon. Dialogs receive this game object and a
 * method name such as openSkillOK, sureFunction or purchaseOK, and those methods send the requests
 * through Person_RequestServer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_Slot : MyUI_Slot
{
    public GameObject bg;
    /// <summary>
    /// Key passed to Skill_Mgr.GetSkillData. OnDrop and OnPress treat values 1 to 5 as bar
    /// positions, and OnDrop treats a source slot above 6 as a skill that can be placed. A bar slot
    /// whose value exceeds Skill_GUI.lockTimes is shown locked at start.
    /// </summary>
    public int Slot;
    public static int maxlevel = 2;
    /// <summary>
    /// OnStart calls OnClick on the slot whose Slot equals this value, so that slot begins
    /// selected.
    /// </summary>
    public static int sartNumber = 100;
    public UISlicedSprite rise;
    public UISlicedSprite favoritor;
    public UISlicedSprite equip;
    /// <summary>
    /// False for a skill entry that drives the detail panel, true for a bar slot that can be locked
    /// and can receive drops; most methods branch on it first.
    /// </summary>
    public bool isDown;
    /// <summary>
    /// Set only through IsShowLock. A locked bar slot skips the placement logic in OnDrop and the
    /// clearing in OnPress, and OnClick turns a click on it into the slot-opening offer.
    /// </summary>
    public bool IsLock;
    /// <summary>
    /// Selection highlight: OnClick shows it, while SetBackGroundToNormal and OnStart hide it.
    /// </summary>
    public Transform Anim;
    /// <summary>
    /// Static, so every slot shares one value; OnStart applies Size and Positon to the parent of
    /// Anim.
    /// </summary>
    public static Vector3 Size;
    public static Vector3 Positon;
    public UISlider line;
    public UILabel nameAndLevel;
    public GameObject upbutton;
    public GameObject zjbutton;
    /// <summary>
    /// Label colours for the specialize button: orign when changeSpecializeButton enables it,
    /// change when it disables it.
    /// </summary>
    public Color orign;
    public Color change;
    /// <summary>
    /// Written by SetSelect and read by UpdateIcon, which refreshes the shared detail panel only
    /// for the selected slot.
    /// </summary>
    private bool bSelect;

    public string LockSpriteName = "suozhu01";//技能栏位是否锁定的图片前添名称
    public string upGrayName = "shengji_01";
    public string upNormalName = "shengji_02";
    public string upinsufficientName = "daojubuzu_01";
    public string specialistGrayName = "zhuanjing_01";
    public string specialistNormalName = "zhuanjing_02";
    public string studyGrayName = "study_01";
    public string studyNormalName = "study_02";
    string[] nameSprite_round = new string[] { "42_Button01", "42_Button03" };
    /// <summary>
    /// changeUpButton passes index 0 to grayOrShowButton together with true (enabled), and index 1
    /// together with false (greyed).
    /// </summary>
    string[] nameSprite_rect = new string[] { "42_AN_Area01_01", "48_AN_Area01_03" };

    string invokeStr = string.Empty;
    /// <summary>
    /// Keys into QJFile's constant table that give the diamond price of opening a bar slot. The
    /// first key is used when the player's skillSlotCount is 3, the second key for any other count.
    /// </summary>
    string firstOpenSkillSlot = "first_skill_slot_activation_diamond_cost";
    string secondOpenSkillSlot = "second_skill_slot_activation_diamond_cost";

    public void SetSelect(bool isSelect)
    {
        bSelect = isSelect;
    }

    public bool IsSelect()
    {
        return bSelect;
    }

    /// <summary>
    /// May return null when no skill sits at this slot number. Callers here check for null, except
    /// changeSpecializeButton and openUpGUI.
    /// </summary>
    protected override MyUI_SlotData GetSlotData()
    {
        return Skill_Mgr.Instance().GetSkillData(Slot);

    }
    private void Start()
    {
        // Example with lockTimes 3: bar slots 4 and 5 start locked and slots 1 to 3 start
        // unlocked. Non-bar slots only refresh their icon here.
        if (isDown)
        {
            Skill_GridMgr.Instance().RegisterD(this);
            if (Slot > Skill_GUI.lockTimes)
                IsShowLock(true);
            else
                IsShowLock(false);
        }
        UpdateIcon(Slot);

    }
    private void OnStart()
    {
        // Does the same setup as Start, and also registers non-bar slots through RegisterU and
        // hides and places their Anim. Registration has to happen first, because OnClick below
        // goes through Skill_GridMgr.
        if (!isDown)
        {
            Skill_GridMgr.Instance().RegisterU(this);
            if (null != this.Anim)
            {
                Anim.gameObject.active = false;
                Anim.parent.localScale = Size;
                Anim.parent.localPosition = Positon;
            }
        }
        else
        {
            Skill_GridMgr.Instance().RegisterD(this);
            if (Slot > Skill_GUI.lockTimes)
                IsShowLock(true);
            else
                IsShowLock(false);
        }

        UpdateIcon(Slot);
        // The click is issued after UpdateIcon, so the panel is filled from the icon data that was
        // just normalised.
        if (Slot == Skill_Slot.sartNumber)
        {
            OnClick();
        }
    }
    //定制显示函数
    public void UpdateIcon(int slot)
    {

        // Non-bar slots update the rise arrow, the specialize and equip marks, the progress bar
        // and the name label; when selected they also update the detail panel and the buttons. Bar
        // slots show the assigned skill's icon and name, or, when empty, the lock sprite or a
        // blank icon.
        if (!isDown)
        {
            changeUpArrow();
            IsShowSpecialize(Skill_Mgr.Instance().judgeSpecialize(slot));
            IsShowEquipment(Skill_Mgr.Instance().judgeEquipment(slot));
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(slot) as Skill_Dat;
            if (data == null)
                return;
            // int.Parse throws if iconName is not numeric. Both branches write the absolute value
            // back into the data object, so "-12" becomes "12", and later readers of the same
            // object see the normalised name.
            int id = int.Parse(data.iconName);
            if (Skill_Mgr.Instance().judgeGrayIcon(slot))//灰色的图片
            {
                data.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                data.iconName = Mathf.Abs(id).ToString();
            }
            else
            {
                data.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                data.iconName = Mathf.Abs(id).ToString();
            }
            if (null != this.line)
            {
                // Fraction of the maximum level; for example, level 3 of 10 sets the slider to
                // 0.3.
                this.line.sliderValue = ((float)data.CurLevel / (float)data.GetMaxLevel());
            }
            if (null != this.nameAndLevel)
            {
                string name = data.name;
                string level = data.CurLevel.ToString();
                string maxLevel = data.GetMaxLevel().ToString();
                // Produces text such as "Name[3/10]".
                this.nameAndLevel.text = name + "[" + level + "/" + maxLevel + "]";
            }
            // Only the selected slot writes into the shared Skill_GUI panel, so several slots
            // refreshing together do not overwrite the selected one's details.
            if (IsSelect() && data != null)
            {
                Skill_Dat data2 = data.GetLevel(data.CurLevel);
                if (data2 != null)
                {
                    if (Skill_GUI.Instance())
                    {
                        Skill_GUI.Instance().Name.text = data2.name;
                        Skill_GUI.Instance().rate.text = data2.rate.ToString() + "%";
                        Skill_GUI.Instance().describe.text = data2.Descript;

                        Skill_GUI.Instance().rateC.text = "触发几率:";
                        Skill_GUI.Instance().decribeC.text = "本级描述:";
                        Skill_GUI.Instance().nextdexribeC.text = "下级描述:";
                        Skill_GUI.Instance().specializeC.text = "技能专精";

                        Skill_GUI.Instance().skillIcon.atlas = data2.iconAtlas;
                        Skill_GUI.Instance().skillIcon.spriteName = data2.iconName;
                        // GetLevel(CurLevel + 1) returning null shows the placeholder text instead
                        // of a next-level description.
                        Skill_Dat data3 = data.GetLevel(data.CurLevel + 1);
                        if (data3 != null)
                        {
                            Skill_GUI.Instance().nextDescribe.text = data3.Descript;
                        }
                        else
                        {
                            Skill_GUI.Instance().nextDescribe.text = "无";
                        }

                        // The string "-1" marks a level that has no specialization text.
                        if (data2.decribeSpecialize == "-1")
                        {
                            Skill_GUI.Instance().specializeDescribe.text = "无";
                        }
                        else
                        {
                            Skill_GUI.Instance().specializeDescribe.text = data2.decribeSpecialize;
                        }
                        changeSpecializeButton();
                    }
                }
            }


            // Runs for every non-bar slot that has data, selected or not, so the buttons follow
            // whichever slot was refreshed last.
            changeUpButton(data.CurLevel);
        }
        else
        {

            // Bar slot with a skill: the icon is normalised as in the branch above, and the name
            // is taken from QJFile's FSkill entry for the skill Id.
            MyUI_SlotData data = Skill_Mgr.Instance().GetSkillData(slot);

            if (data != null)
            {
                ResetIcon();
                IsShowSpecialize(Skill_Mgr.Instance().judgeSpecialize(slot));
                int id = int.Parse(data.iconName);
                data.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                data.iconName = Mathf.Abs(id).ToString();
                FSkill fskill = QJFile.Instance().GetFSkill(data.Id);
                if (null != this.nameAndLevel && fskill != null)
                {
                    this.nameAndLevel.text = fskill.name;
                }
            }
            else
            {
                // Empty bar slot: if a child named Item with a UISlicedSprite exists, an unlocked
                // slot clears the icon atlas and a locked slot shows LockSpriteName. The first
                // UILabel found on this object or its children then gets placeholder text.
                IsShowSpecialize(false);//让专精图片图片消失
                if (null != this.transform.FindChild("Item"))
                {
                    UISlicedSprite bk = this.transform.FindChild("Item").GetComponent<UISlicedSprite>();
                    if (null != bk)
                    {
                        if (!IsLock)
                        {
                            icon.atlas = null;
                            IsLock = false;
                        }
                        else
                        {
                            icon.atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                            icon.spriteName = LockSpriteName;
                        }

                    }

                }

                UILabel label = this.GetComponentInChildren<UILabel>();
                if (null != label)
                {
                    label.text = "技能名称";
                }

            }
        }
    }



    /// <summary>
    /// Does nothing when background is unset. Otherwise it toggles IsLock together with the lock
    /// sprite on icon, and clears the atlas when unlocking.
    /// </summary>
    public void IsShowLock(bool isShow)
    {
        if (null != this.background)
        {
            if (!isShow)
            {
                this.icon.atlas = null;
                IsLock = false;
            }
            else
            {
                this.icon.atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                this.icon.spriteName = LockSpriteName;
                IsLock = true;
            }
        }
    }

    /// <summary>
    /// changeUpArrow shows this when Skill_Mgr.judgeRise returns 0.
    /// </summary>
    public void IsShowRise(bool isShow)
    {
        if (null != this.rise)
        {
            rise.enabled = isShow;
        }
    }

    /// <summary>
    /// Switches the whole game object on or off, whereas rise and favoritor only toggle the
    /// sprite's enabled flag.
    /// </summary>
    public void IsShowEquipment(bool isShow)
    {
        if (null != this.equip)
        {
            NGUITools.SetActive(equip.gameObject, isShow);
        }
    }
    public void IsShowSpecialize(bool isShow)
    {
        if (null != this.favoritor)
        {
            favoritor.enabled = isShow;
        }
    }
    private void SetIconIdShow(bool isShow)
    {
        if (null != icon)
            icon.enabled = isShow;
    }
    /// <summary>
    /// Handles three cases. A non-bar slot becomes the selected slot and fills the detail panel. A
    /// locked bar slot leads to the VIP-gated slot-opening offer. An unlocked bar slot passes the
    /// click on to the grid slot that shows the same skill.
    /// </summary>
    private void OnClick()
    {//这里设置选中技能栏后，右面技能面板里会显示出应的内容

        if (!isDown)
        {
            // The grid's selection and highlights are reset before SetSelect, so this slot ends up
            // as the selected one.
            Skill_GridMgr.Instance().clearClientState();
            bg.SetActive(true);
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(Slot) as Skill_Dat;
            if (data != null)
            {
                Skill_Dat data2 = data.GetLevel(data.CurLevel);
                if (data2 != null)
                {
                    Skill_GridMgr.Instance().ClearSelectState();
                    Skill_GridMgr.Instance().SetAllGridNomal();
                    SetSelect(true);
                    if (null != this.Anim)
                    {
                        Anim.gameObject.active = true;
                    }
                }
                // The detail panel is filled only when GetLevel(CurLevel) returns a level.
                if (data2 != null && Skill_GUI.Instance())
                {
                    // Names longer than 4 characters are cut to 3 characters plus "...". For
                    // example, a 6-character name shows its first 3 characters, and a 4-character
                    // name is shown whole.
                    if (4 < data2.name.Length)
                    {
                        Skill_GUI.Instance().Name.text = data2.name.Substring(0, 3) + "...";
                    }
                    else
                    {
                        Skill_GUI.Instance().Name.text = data2.name;
                    }
                    Skill_GUI.Instance().cur_Level.text = data2.level.ToString();
                    Skill_GUI.Instance().rate.text = data2.rate.ToString() + "%";
                    if (QJFile.Instance() != null)
                    {
                        // The requirements shown are those of the next level, CurLevel + 1.
                        FSkill fskill = QJFile.Instance().getFskillByIdAndLevel(data.Id, data.CurLevel + 1);
                        if (fskill != null)
                        {
                            Skill_GUI.Instance().PlayerLevel.text = fskill.needPlayerLevel.ToString();
                            if (fskill.needItems.Count == 0)
                            {
                                Skill_GUI.Instance().skillBookNeedNum.text = "无";
                            }
                            else
                            {
                                // allNum adds up the owned counts of the needed items and stops
                                // after the first item the player has too few of. The display
                                // compares that sum only with the first item's count. Example:
                                // needs [5, 2], owned [3, 4]: the loop stops after the first item,
                                // allNum is 3, and the text shows 5/3 with the owned number red
                                // through the [ff0000] colour tag.
                                int allNum = 0;
                                foreach (skillNeedItem sn in fskill.needItems)
                                {
                                    if (Item_Mgr.Instance() != null)
                                    {
                                        int itemCount = Item_Mgr.Instance().getItemCountByID(sn.id);
                                        allNum += itemCount;
                                        if (itemCount < sn.count)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (fskill.needItems[0].count > allNum)
                                {
                                    Skill_GUI.Instance().skillBookNeedNum.text = fskill.needItems[0].count.ToString() + "/[ff0000]" + allNum.ToString();
                                }
                                else
                                {
                                    Skill_GUI.Instance().skillBookNeedNum.text = fskill.needItems[0].count.ToString() + "/" + allNum.ToString();
                                }
                            }
                            if (Person_RoleInfo.Instance() != null)
                            {
                                // The required player level turns red when the player's level is
                                // below it; otherwise it uses the normal brown.
                                if (Person_RoleInfo.Instance().level < fskill.needPlayerLevel)
                                {
                                    Skill_GUI.Instance().PlayerLevel.color = Color.red;
                                }
                                else
                                {
                                    Skill_GUI.Instance().PlayerLevel.color = new Color(84f / 255f, 55f / 255f, 11f / 255f, 255f / 255f);
                                }
                            }
                        }
                        else
                        {
                            // With no next-level entry, both requirement fields show the
                            // placeholder and the level colour is reset.
                            Skill_GUI.Instance().PlayerLevel.color = new Color(84f / 255f, 55f / 255f, 11f / 255f, 255f / 255f);
                            Skill_GUI.Instance().PlayerLevel.text = "无";
                            Skill_GUI.Instance().skillBookNeedNum.text = "无";
                        }
                    }

                    Skill_GUI.Instance().describe.text = data2.Descript;
                    Skill_GUI.Instance().rateC.text = "触发几率:";
                    Skill_GUI.Instance().decribeC.text = "本级描述:";
                    Skill_GUI.Instance().nextdexribeC.text = "下级描述:";
                    Skill_GUI.Instance().specializeC.text = "技能专精";
                    Skill_GUI.Instance().skillType.text = gengeratorSkillTypeString(data2.skillType);
                    Skill_GUI.Instance().skillUnit.text = data2.attackRange;

                    Skill_GUI.Instance().skillIcon.atlas = data2.iconAtlas;
                    Skill_GUI.Instance().skillIcon.spriteName = data2.iconName;
                    Skill_Dat data3 = data.GetLevel(data.CurLevel + 1);
                    if (data3 != null)
                    {
                        Skill_GUI.Instance().nextDescribe.text = data3.Descript;
                    }
                    else
                    {
                        Skill_GUI.Instance().nextDescribe.text = "无";
                    }

                    if (data2.decribeSpecialize == "-1")
                    {
                        Skill_GUI.Instance().specializeDescribe.text = "无";
                    }
                    else
                    {
                        Skill_GUI.Instance().specializeDescribe.text = data2.decribeSpecialize;
                    }
                    // The buttons and the arrow are refreshed after the panel, so they reflect the
                    // slot that was just selected.
                    changeSpecializeButton();
                    changeUpButton(data.CurLevel);
                    changeUpArrow();
                }
            }
        }


        else if (this.IsLock)
        {
            // Below VIP 4, a recharge dialog appears whose confirm calls GoCharge. Otherwise the
            // price is read from the constant table, and the spend dialog calls openSkillOK on
            // confirm.
            if (VIP_DataManage.getInstance().getPlayerVIPLevel() < 4)
            {
                MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP4级用户,赶紧去充值体验吧!", base.gameObject, "GoCharge", string.Empty, "充值", "取消", false, false);
            }
            else
            {
                int diamonCount = Person_RoleInfo.Instance().diamond;
                int moneyCount = 0;
                int skillSlotCount = Person_RoleInfo.Instance().skillSlotCount;

                if (skillSlotCount == 3)
                {
                    moneyCount = QJFile.Instance().getConstantTableValue(firstOpenSkillSlot);
                }
                else
                {
                    moneyCount = QJFile.Instance().getConstantTableValue(secondOpenSkillSlot);
                }

                MyUI_SceneMgr.Instance().CloseSingleUI();
                MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + moneyCount + "钻石开启技能槽", base.gameObject, "openSkillOK", "other");
            }
        }
        else
        {

            // Unlocked bar slot: the grid slot holding the same skill Id is clicked instead, so
            // the panel shows the skill assigned to this bar position.
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(Slot) as Skill_Dat;
            if (data != null)
            {
                Skill_Slot s = null;
                if ((s = Skill_GridMgr.Instance().GetGridById(data.Id)) != null)
                {
                    s.OnClick();
                }
            }

        }

    }

    /// <summary>
    /// Confirm callback of the VIP dialog opened in OnClick.
    /// </summary>
    private void GoCharge()
    {
        CreateSecondaryUI.Instance().OpenRecharge();
    }

    /// <summary>
    /// Called through Invoke with a 0.1 s delay by openSkillOK and purchaseOK when the player lacks
    /// diamonds.
    /// </summary>
    private void buyDiamond()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    //升级或者下降给一个等级后自动升级或下降
    public void UpdataSkillExplain()
    {
        // Re-runs OnClick to refresh the panel. On a bar slot this takes the lock-offer or
        // forwarding path instead.
        OnClick();
    }

    /// <summary>
    /// Confirm callback of the slot-opening dialog. It computes the price again in the same way as
    /// OnClick and sends Person_RequestServer.Large when the player's diamonds reach the price (an
    /// equal amount is enough); otherwise it opens recharge after 0.1 s.
    /// </summary>
    private void openSkillOK()
    {
        int diamonCount = Person_RoleInfo.Instance().diamond;
        int moneyCount = 0;
        int skillSlotCount = Person_RoleInfo.Instance().skillSlotCount;

        if (skillSlotCount == 3)
        {
            moneyCount = QJFile.Instance().getConstantTableValue(firstOpenSkillSlot);
        }
        else
        {
            moneyCount = QJFile.Instance().getConstantTableValue(secondOpenSkillSlot);
        }
        if (diamonCount >= moneyCount)
        {
            Person_RequestServer.Large();
        }
        else
        {
            Invoke("buyDiamond", .1f);
        }
    }

    /// <summary>
    /// Hides only the highlight; bSelect keeps its value.
    /// </summary>
    public void SetBackGroundToNormal()
    {

        if (null != Anim)
        {
            Anim.gameObject.active = false;
        }
    }

    /// <summary>
    /// A judgeRise result of 2 greys the upgrade button; any other value enables it. The specialize
    /// button is enabled only when the level is above 0, the skill is not specialized, and it is
    /// not the case that specialistPoint is 5 while Skill_GUI.specilalistNumber is 0.
    /// </summary>
    public void changeUpButton(int level)
    {
        if (null != Skill_GUI.Instance())
        {
            if (Skill_Mgr.Instance().judgeRise(Slot) == 2)
            {
                Skill_GUI.grayOrShowButton(upbutton, nameSprite_rect[1], false, "升级");
            }
            else
            {
                Skill_GUI.grayOrShowButton(upbutton, nameSprite_rect[0], true, "升级");
            }
            if (level > 0)
            {

                if (Skill_Mgr.Instance().judgeSpecialize(Slot))
                {
                    Skill_GUI.grayOrShowButton(zjbutton, nameSprite_rect[1], false, "专精");
                }
                else if (Person_RoleInfo.Instance().specialistPoint == 5 && Skill_GUI.specilalistNumber == 0)
                {
                    Skill_GUI.grayOrShowButton(zjbutton, nameSprite_rect[1], false, "专精");
                }
                else
                {
                    Skill_GUI.grayOrShowButton(zjbutton, nameSprite_rect[0], true, "专精");
                }
            }
            else
            {
                Skill_GUI.grayOrShowButton(zjbutton, nameSprite_rect[1], false, "专精");
            }
        }
    }
    /// <summary>
    /// judgeRise is read here and in changeUpButton: 0 shows the arrow, and 2 greys the upgrade
    /// button.
    /// </summary>
    public void changeUpArrow()
    {
        if (Skill_Mgr.Instance().judgeRise(Slot) == 0)
        {
            IsShowRise(true);
        }
        else
        {
            IsShowRise(false);
        }
    }

    /// <summary>
    /// Enables the collider of Skill_GUI.specializeButton and colours its label orign only when
    /// specialist points remain, the skill has a level, it is not specialized, and its Id is
    /// neither 1000 nor 1001. Otherwise it disables the collider and uses change.
    /// </summary>
    public void changeSpecializeButton()
    {
        Skill_Dat data = this.GetSlotData() as Skill_Dat;
        if (null != Skill_GUI.Instance())
        {
            if (Skill_GUI.specilalistNumber > 0 && data.CurLevel != 0
                && !Skill_Mgr.Instance().judgeSpecialize(Slot) && data.Id != 1000 && data.Id != 1001)
            {
                BoxCollider BC = Skill_GUI.Instance().specializeButton.GetComponent<BoxCollider>();
                if (BC)
                {
                    BC.enabled = true;
                }
                UILabel text = Skill_GUI.Instance().specializeButton.GetComponentInChildren<UILabel>();
                if (text)
                    text.color = orign;
            }
            else
            {
                BoxCollider BC = Skill_GUI.Instance().specializeButton.GetComponent<BoxCollider>();
                if (BC)
                {
                    BC.enabled = false;
                }
                UILabel text = Skill_GUI.Instance().specializeButton.GetComponentInChildren<UILabel>();
                if (text)
                    text.color = change;

            }
        }

    }
    /// <summary>
    /// The drag is passed to the base class only for a skill with data, a level above 0, and an Id
    /// other than 1000 or 1001.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        Skill_Dat data = Skill_Mgr.Instance().GetSkillData(Slot) as Skill_Dat;
        if (null == data)
        {
            return;
        }
        if (data.Id == 1000 || data.Id == 1001)
        {
            return;
        }
        if (data != null && data.CurLevel != 0)
            base.OnDrag(delta);

    }

    /// <summary>
    /// 找到第一个可放置的位置，并返回1----5
    /// </summary>
    /// <returns></returns>
    private int findEmptySlotE()
    {
        // Returns the 1-based position of the first Eslots entry that has no skill data; for
        // example, 2 when only the first holds a skill. Returns QJ_NONE when every entry holds a
        // skill.
        Skill_Slot[] slots = Skill_GUI.Instance().Eslots;
        for (int i = 0; i < slots.Length; i++)
        {
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(slots[i].Slot) as Skill_Dat;
            if (data == null)
                return i + 1;
        }
        return CGlobal.QJ_NONE;
    }
    private void OnDrop(GameObject sour)
    {
        // sour is the dragged object. Skills with Id 1000 or 1001 are rejected here, before
        // base.OnDrop runs.
        Skill_Slot ot = sour.GetComponent<Skill_Slot>();
        if (null != ot)
        {
            Skill_Dat odata = Skill_Mgr.Instance().GetSkillData(ot.Slot) as Skill_Dat;
            if (odata != null)
            {
                if (odata.Id == 1000 || odata.Id == 1001)
                {
                    return;
                }
            }
        }
        //可以前移还有这个技能
        //第一步，原来该栏为空的情况
        base.OnDrop(sour);
        // A drop onto an unlocked bar slot changes assignments only when the source slot is above
        // 6. Drops between bar slots, or from slot 6, change nothing here beyond base.OnDrop.
        if (this.Slot <= 5 && this.Slot >= 1 && !IsLock)
        {

            if (null != ot)
            {

                //第二步，主动栏间用S来墩，还要解决技能等级不为零的条件
                Skill_Dat odata = Skill_Mgr.Instance().GetSkillData(ot.Slot) as Skill_Dat;
                if (ot.Slot > 6)
                {
                    // The skill that previously held this bar position loses it from its slots
                    // list, and every slot is then redrawn.
                    Skill_Dat data = Skill_Mgr.Instance().GetSkillData(Slot) as Skill_Dat;
                    if (data != null && 0 < data.slots.Count)
                    {
                        data.slots.Remove(this.Slot);
                        Skill_GridMgr.Instance().UpdateAllIcon();
                    }
                    // The dropped skill gains this position only when its level is non-zero and
                    // its list does not hold exactly 2 entries.
                    if (odata != null && odata.slots.Count != 2 && odata.CurLevel != 0)
                    {
                        odata.slots.Add(this.Slot);
                        Skill_GridMgr.Instance().UpdateAllIcon();
                        if (Skill_GUI.Instance() != null)
                        {
                            // A successful placement stops the guide animation, if a SkillUIGuide
                            // sits on Skill_GUI's object.
                            SkillUIGuide sg = Skill_GUI.Instance().transform.gameObject.GetComponent<SkillUIGuide>();
                            if (sg != null)
                            {
                                sg.StopAnimGuide();
                            }
                        }
                    }
                }

            }

        }
        else if (null != ot && ot.Slot <= 5 && ot.Slot >= 1)
        {
            // A skill dragged from a bar slot and dropped anywhere other than an unlocked bar slot
            // loses that bar position.
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(ot.Slot) as Skill_Dat;
            if (data != null)
            {
                data.slots.Remove(ot.Slot);
                Skill_GridMgr.Instance().UpdateAllIcon();
            }

        }
    }

    private void OnPress(bool isPressed)
    {
        // Acts only on release, and MyUI_Cursor is cleared on every release.
        if (!isPressed)
        {
            MyUI_Cursor.Clear();
            Collider lastHit = UICamera.lastHit.collider;
            Skill_Dat data = Skill_Mgr.Instance().GetSkillData(Slot) as Skill_Dat;
            // On release, a bar skill is cleared unless the pointer is over the collider named
            // "09_JN_Xiedai". With no collider under the pointer, the skill is cleared too.
            if (null != data && 0 < data.slots.Count && Slot <= 5 && Slot >= 1 && !IsLock && (null == lastHit || lastHit.name != "09_JN_Xiedai"))
            {
                data.slots.Remove(this.Slot);
                Skill_GridMgr.Instance().UpdateAllIcon();
                // The fetch button is refreshed after the bar changes.
                Skill_GUI.Instance().changeFetchButton();
            }
        }
    }

    #region 请求服务器 (Request Server)
    /// <summary>
    /// 判断是否已建设可升级
    /// </summary>
    /// <param name="skillCur"></param>
    /// <param name="skillNext"></param>
    /// <returns></returns>
    private bool isCanUpgrade(Skill_Dat skillCur, Skill_Dat skillNext)
    {
        // Returns true when openUpGUI must stop: when building message 502 is present for the
        // getLingXiuDianBuilding building, when the skill is at max level, or when there is no
        // next level or its required level is above the player's.
        long buildId = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
        bool isHave = Home_PlayerDataManage.getInstance().buildingMsgContains(buildId, 502);
        if (isHave)
        {//研习
            return true;
        }
        if (skillCur.CurLevel == skillCur.GetMaxLevel())
        {
            return true;
        }
        if (skillNext == null
            || skillNext.up_req_level > Person_RoleInfo.Instance().level)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Upgrade button handler. It runs only after isCanUpgrade returns false, and OnClick refreshes
    /// the panel first, which also makes this slot the selected one that sendUpMessage reads.
    /// </summary>
    public void openUpGUI()//升级按钮按下时
    {
        Skill_Dat skill_cur = this.GetSlotData() as Skill_Dat;
        Skill_Dat skill_next = skill_cur.GetLevel(skill_cur.CurLevel + 1);
        bool isCanUp = isCanUpgrade(skill_cur, skill_next);
        if (isCanUp) { return; }
        OnClick();
        if (skill_next != null) // 尚需技能书
        {
            string needItemsMessage = "升级需要消耗"; // 可能有多种技能书
            bool isNeedItem = false;
            int allHaveNum = 0;
            MyUI_SceneMgr.Instance().CloseSingleUI();
            // No items are needed when the item list is empty or the first item's id is -1.
            if (skill_next.items.Count != 0 && skill_next.items[0].id != -1)
            {
                isNeedItem = true;
            }
            if (isNeedItem)
            {
                foreach (var n in skill_next.items)
                {
                    FItem t = QJFile.Instance().GetFItem(n.id); // 按技能书ID找到道具表中该道具
                    if (t != null)
                    {
                        // Each item name is wrapped in the [ff0000] and [-] colour tags, and its
                        // count follows.
                        needItemsMessage += "[ff0000]";
                        needItemsMessage += t.name;             // 技能书名称
                        needItemsMessage += "[-]";
                        needItemsMessage += n.count + "个"; // 技能书数量
                    }
                }
                bool isEnoughItem = true;
                // isEnoughItem becomes false at the first item in short supply. When Item_Mgr is
                // missing, it stays true. allHaveNum adds up the owned counts up to and including
                // that item.
                foreach (var n in skill_next.items)
                {
                    if (Item_Mgr.Instance() != null)
                    {
                        int itemCount = Item_Mgr.Instance().getItemCountByID(n.id);  // 已有技能书
                        allHaveNum += itemCount;
                        if (itemCount < n.count) // 已有技能书不足
                        {
                            isEnoughItem = false;
                            break;
                        }
                    }
                }
                if (!isEnoughItem && null != MyUI_SceneMgr.Instance()) // 技能书不足且其它UI非空
                {
                    // Example: items [3, 2], owning 1 of the first item (the loop stops there),
                    // constValue 10: cost = (3 + 2) × 10 − 1 × 10 = 40.
                    int cost = 0;
                    int constValue = QJFile.Instance().getConstantTableValue("diamond_cost_per_item_on_skill_upgrade"); // const表中每单个技能书消耗的钻石数
                    for (int i = 0; i < skill_next.items.Count; i++)
                    {
                        cost += skill_next.items[i].count * constValue; // 总消耗。总共需要多少钻石去换技能书
                    }
                    cost -= allHaveNum * constValue;                    // 减去已有部分
                    // When the player can pay, confirm calls sureFunction; otherwise confirm calls
                    // ConfirmSpendItem, which leads to recharge. A cost of 0 or less skips the
                    // dialog and sends a type 1 request.
                    if (cost > 0) // 还得用钻石买
                    {
                        int hv = Person_RoleInfo.Instance().diamond; // 角色自身钻石数
                        if (hv >= cost)                              // 钻石足够换技能书
                        {
                            string spendMessage = "技能书不足，是否用 " + cost + "钻石代替?";
                            MyUI_SceneMgr.Instance().OpenSpendDialog(spendMessage, base.gameObject, "sureFunction", "skillBookSpend");
                        }
                        else  // 钻石也不够换技能书
                        {
                            string spendMessage = "技能书不足，是否用 " + cost + "钻石代替?";
                            MyUI_SceneMgr.Instance().OpenSpendDialog(spendMessage, base.gameObject, "ConfirmSpendItem", "skillBookSpend");
                        }
                    }
                    else
                    {
                        sureFunction();
                    }
                }
                else // 技能书足够
                {
                    skillLevelUp(); // 升级
                }
            }
            else // 不需要技能书 如果在游戏引导中
            {
                // With no items needed, the guide advances and a type 1 request is sent.
                if (Skill_GUI.Instance().guide != null) // 有的技能不用去升级
                {
                    Skill_GUI.Instance().guide.ShowNextGuide();
                }
                sendUpMessage(1);
            }
        }
    }

    private void ConfirmSpendItem()
    {

        // Confirm callback used when diamonds are short; it opens recharge after 0.2 s.
        Invoke("inVokeMethodRecharge", 0.2f);


    }
    private void inVokeMethodRecharge()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }
    /// <summary>
    /// 升级
    /// </summary>
    private void skillLevelUp()
    {
        // Request type 0: the upgrade is paid with skill books.
        sendUpMessage(0);
    }

    private void sureFunction()
    {
        // Request type 1: the upgrade is paid with diamonds; also the confirm callback of the
        // spend dialog.
        sendUpMessage(1);
    }

    /// <summary>
    /// 是否可专精 1、是否已建设该专精技能 2、该专精技能的等级是否为0 3、该专精技能是否已是专精状态 4、已用专精点数是否大于5
    /// </summary>
    /// <param name="used"></param>
    /// <returns></returns>
    private bool isCanZhuanjing(int used)
    {
        // As with isCanUpgrade, true blocks the action. That happens when building message 504 is
        // present, when there is no data or the level is 0, when the skill is already specialized,
        // or when 5 or more are used, which also shows a notice.
        long buildId = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
        bool isHave = Home_PlayerDataManage.getInstance().buildingMsgContains(buildId, 504);
        if (isHave)
        {//专精
            return true;
        }
        Skill_Dat skill_cur = this.GetSlotData() as Skill_Dat;
        if (skill_cur == null || skill_cur.CurLevel == 0)
        {
            return true;
        }
        if (skill_cur.isSpecialize)
        {
            return true;
        }
        if (used >= 5)//专精栏最大值5
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "最多只能对5个技能进行专精");//=是否可专精
            return true;
        }
        return false;
    }

    private void skill_zhuanjing()
    {
        int allPoint = Person_RoleInfo.Instance().specialistPoint; // Role表专精点数specialist_point
        int used = Skill_Mgr.Instance().getSpecialistedCount(); //专精点数大于5时其为SpecilalistNumber，它是与服务器端协议定义的
        bool isCanZh = isCanZhuanjing(used);
        if (isCanZh) { return; }
        // Example: 3 points with 2 used leaves 1, and the skill Id is sent through
        // Person_RequestServer.Specialize. At 0 or less, the player is offered a point for 100
        // diamonds, and the confirm goes to purchaseOK.
        int left = allPoint - used;            // 拥有专精点数 - 已使用的专精点数 = 剩余可用的专精点数，在使用前剩余点数应>=0
        if (left > 0)
        {
            Skill_Dat skillCur = this.GetSlotData() as Skill_Dat;
            if (skillCur != null)
            {
                if (Skill_GUI.Instance().guide != null)
                {
                    Skill_GUI.Instance().guide.ShowNextGuide();
                }
                int sID = skillCur.Id;
                Person_RequestServer.Specialize(sID);
            }
        }
        else //请求购买专精点数
        {
            MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费[FFFF00]100[-]钻石增加专精点数", base.gameObject, "purchaseOK", "other");
        }
    }

    /// <summary>
    /// Requires VIP 5 and fewer than 5 purchases so far (Skill_GUI.specialistResetNumber). The
    /// request needs strictly more than 100 diamonds, so exactly 100 leads to recharge.
    /// </summary>
    private void purchaseOK()
    {
        if (VIP_DataManage.getInstance().getPlayerVIPLevel() < 5)
        {
            MyUI_SceneMgr.Instance().OpenDialog("VIP等级小于5级，不能购买专精点");
            return;
        }

        if (Skill_GUI.specialistResetNumber < 5)
        {
            int needDiamond = 100;

            if (Person_RoleInfo.Instance() != null && needDiamond < Person_RoleInfo.Instance().diamond)
            {
                Person_RequestServer.LargeSpecialist(1);
            }
            else
            {
                Invoke("buyDiamond", .1f);
            }
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "已购买最大专精数");
            return;
        }
    }
    /// <summary>
    /// 请求服务器，type表示升级请求的类型 0表示使用技能书，1表示消耗钻石
    /// </summary>
    /// <param name="type"></param>
    private void sendUpMessage(byte type)  //升级
    {
        // Sends the request for the grid's selected slot, not necessarily this one; openUpGUI runs
        // OnClick first so that these two match.
        Skill_Slot s = Skill_GridMgr.Instance().GetSelectedGrid();
        if (null != s)
        {
            Skill_Dat skillCur = s.GetSlotData() as Skill_Dat;
            if (skillCur != null)
            {
                int sID = skillCur.Id; //技能的ID    
                Person_RequestServer.SkillUpGrade(sID, type);                        //升级请求  

                if (null != Skill_GUI.Instance())
                {
                    Skill_GUI.Instance().changeFetchButton();
                }
            }
        }
    }
    /// <summary>
    /// 技能分类
    /// </summary>
    /// <param name="skillType"></param>
    /// <returns></returns>
    private string gengeratorSkillTypeString(int skillType)
    {
        // Types 1 to 8 map to fixed labels; any other value gives an empty string.
        string str = string.Empty;
        switch (skillType)
        {
            case 1:
                str = "罗刹";
                break;
            case 2:
                str = "金刚";
                break;
            case 3:
                str = "清音";
                break;
            case 4:
                str = "魔韵";
                break;
            case 5:
                str = "乾坤";
                break;
            case 6:
                str = "梵咒";
                break;
            case 7:
                str = "剑斗";
                break;
            case 8:
                str = "逍遥";
                break;
        }
        return str;
    }


    #endregion


    /// <summary>
    /// Returns QJ_NONE for every skill slot; data is found through GetSlotData instead.
    /// </summary>
    protected override int GetSlotId()
    {
        return CGlobal.QJ_NONE;
    }
}
