/*
 * Drives one slot in a character selection list, showing a character's name, grade, portrait,
 * level gauge, score bonus, skills, price, purchase lock and training countdown, and deciding
 * which action buttons appear. Play stores the game, character id and experience flag, then
 * Refresh runs each Set method against that state. Update re-runs the training check every frame,
 * so the countdown ticks and the buttons are rebuilt once training finishes. All button clicks go
 * through OnClickFunction, which mostly opens confirmation popups and hands the confirmed choice
 * to the owning ContentsSelectCharacter. In experience mode the ownership, buy, lock and training
 * displays are hidden and only free play is offered.
 */
using System.Text;
using UnityEngine;

public class ContentsSelectCharacterSlot : MonoBehaviourObject
{
    /// <summary>
    /// Owning screen that receives every confirmed action from this slot: choose, buy, sell, level
    /// up, upgrade popup and free play popup.
    /// </summary>
    public ContentsSelectCharacter contentsSelectCharacter;

    /// <summary>
    /// Clickable action buttons, all registered in Awake to the shared OnClickFunction handler.
    /// </summary>
    public GameObject btnSelect = null;
    public GameObject btnBuy = null;
    public GameObject btnCashBuy = null;
    public GameObject btnFreePlay = null;
    public GameObject btnLevelUp = null;
    public GameObject btnPumpkin = null;
    public GameObject btnResell = null;
    public GameObject btnTrainingConfirm = null;
    public GameObject btnImmediateTrainingComplete = null;

    /// <summary>
    /// Status markers that take no clicks: btnNoPossession is shown for an unowned character, and
    /// btnUnserviceability while its training is still running.
    /// </summary>
    public GameObject btnNoPossession = null;
    public GameObject btnUnserviceability = null;

    /// <summary>
    /// Marker shown instead of btnSelect when this character is already the current one for m_game.
    /// </summary>
    public GameObject selected = null;
    /// <summary>
    /// Alternative level displays: level5 is used when the character's MaxLevel is 5 or less,
    /// level10 otherwise.
    /// </summary>
    public GameObject level5 = null;
    public GameObject level10 = null;
    public GameObject freePlay = null;
    public GameObject newObj = null;
    public GameObject lockObj = null;
    public GameObject trainingObj = null;

    public UILabel labelName = null;
    public UILabel labelExtraBonusNum = null;
    public UILabel labelSkillDesc = null;

    public UILabel labelLevel5 = null;
    public UILabel labelLevel10 = null;

    public UILabel labelPrice = null;
    public UILabel labelCashPrice = null;
    public UILabel labelPumpkinPrice = null;

    public UILabel labelLock = null;

    public UILabel labelTrainingTime = null;
    public UILabel labelImmediateTrainingPrice = null;

    public UISprite spriteLevelGauge5 = null;
    public UISprite spriteLevelGauge10 = null;
    public UISprite spriteNew = null;
    public UISprite spriteGrade = null;

    public UITexture texCharacter = null;

    /// <summary>
    /// Game whose owned characters, current character and experience data this slot reads.
    /// </summary>
    CommonDefine.Game m_game;
    public int CharacterID { get { return m_characterId; } }

    int m_characterId;
    /// <summary>
    /// True when the slot offers a free trial of the character rather than ownership actions.
    /// </summary>
    bool m_isExperience = false;


    /// <summary>
    /// Each of the nine action buttons feeds the same handler, which tells them apart by the
    /// clicked GameObject.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(btnSelect).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnFreePlay).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnLevelUp).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnBuy).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnResell).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnCashBuy).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnPumpkin).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnTrainingConfirm).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
        UIEventListener.Get(btnImmediateTrainingComplete).onClick += new UIEventListener.VoidDelegate(OnClickFunction);
    }

    /// <summary>
    /// Polling every frame keeps the remaining training time live and lets UpdateTrainingInfo
    /// notice when training completes.
    /// </summary>
    void Update()
    {
        UpdateTrainingInfo(m_characterId);
    }

    /// <summary>
    /// Slot Initialize
    /// </summary>
    public void Play(CommonDefine.Game game, int characterId, bool experience)
    {
        // These fields must be set before Refresh, because every Set method and GetCharacterLevel
        // reads them.
        m_game = game;
        m_characterId = characterId;
        m_isExperience = experience;

        Refresh();
    }

    public void Refresh()
    {
        // SetConditionBtn runs before UpdateTrainingInfo, and UpdateTrainingInfo may call it again
        // when training has just completed.
        SetCharacterInfo(m_characterId);
        SetLevel(m_characterId);
        SetConditionBtn(m_characterId);
        SetDesc(m_characterId);
        SetBuyInfo(m_characterId);
        SetNewInfo(m_characterId);
        SetLockInfo(m_characterId);
        UpdateTrainingInfo(m_characterId);

        // Set last so the free-play marker follows the experience flag, whatever the earlier steps
        // did.
        freePlay.SetActive(m_isExperience);
    }

    /// <summary>
    /// When the id has no character info, the name, grade and portrait keep whatever they showed
    /// before.
    /// </summary>
    void SetCharacterInfo(int characterId)
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
        if (info != null)
        {
            labelName.text = info.Name;

            spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(info.Grade);

            ChangeTexture(characterId);
        }
    }

    /// <summary>
    /// The gauge fills in even steps per level: 0.2 on the five-level gauge (level 3 gives 0.6) and
    /// 0.1 on the ten-level gauge (level 7 gives 0.7).
    /// </summary>
    void SetLevel(int characterId)
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
        if (info != null)
        {
            int lev = GetCharacterLevel(characterId);

            // Exactly one of the two displays is active, so the activeSelf checks below pick that
            // one.
            level5.SetActive(info.MaxLevel <= 5);
            level10.SetActive(info.MaxLevel > 5);

            if (level5.activeSelf)
            {
                labelLevel5.text = Localization.instance.Get("Character_Level", lev);
                spriteLevelGauge5.fillAmount = 0.2f * lev;
            }

            if (level10.activeSelf)
            {
                labelLevel10.text = Localization.instance.Get("Character_Level", lev);
                spriteLevelGauge10.fillAmount = 0.1f * lev;
            }
        }
    }

    /// <summary>
    /// Builds the score bonus text from grade and current level, then one line per skill whose type
    /// is not None.
    /// </summary>
    void SetDesc(int characterId)
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
        int lev = GetCharacterLevel(characterId);

        string textBonus = Localization.instance.Get("Percent", GameCharacterInfoManager.Instance.GetScoreBonusView(info.Grade, lev));

        StringBuilder textSkillDesc = new StringBuilder();
        foreach (int skillId in info.GetSkillIds())
        {
            GameCharacterSkillInfo.SkillType skillType = GameCharacterInfoManager.Instance.GetSkillType(skillId);
            if (skillType != GameCharacterSkillInfo.SkillType.None)
            {
                // The newline goes before every entry but the first, so the text has no leading or
                // trailing blank line.
                if (textSkillDesc.Length > 0)
                    textSkillDesc.Append("\n");

                CommonDefine.Game skillGameType = GameCharacterInfoManager.Instance.GetSkillGameType(skillId);
                float skillValue = GameCharacterInfoManager.Instance.GetSkillValueView(skillId, lev);

                // The localization key comes from the skill type's enum name, so each SkillType
                // needs a matching CharSkill_Desc entry.
                string key = string.Format("CharSkill_Desc_{0}", skillType.ToString());
                string skillText = Localization.instance.Get(key, skillValue);

                // Skills tied to one game are wrapped in SpecificSkill_Desc together with that
                // game's localized title; general skills show their text alone.
                if (skillGameType == CommonDefine.Game.None)
                {
                    textSkillDesc.Append(string.Format("- {0}", skillText));
                }
                else
                {
                    string gameTitle = Localization.instance.Get(skillGameType.ToString());
                    textSkillDesc.Append(string.Format("- {0}", Localization.instance.Get("SpecificSkill_Desc", gameTitle, skillText)));
                }
            }
        }

        labelExtraBonusNum.text = textBonus;
        labelSkillDesc.text = textSkillDesc.ToString();
    }

    /// <summary>
    /// Hides every button and marker first, then turns on the set for one state: experience, owned
    /// and training, owned and idle, or not owned.
    /// </summary>
    void SetConditionBtn(int characterId)
    {
        btnFreePlay.SetActive(m_isExperience);

        btnSelect.SetActive(false);
        btnLevelUp.SetActive(false);
        btnBuy.SetActive(false);
        btnCashBuy.SetActive(false);
        btnPumpkin.SetActive(false);
        btnTrainingConfirm.SetActive(false);
        btnResell.SetActive(false);

        btnNoPossession.SetActive(false);
        btnUnserviceability.SetActive(false);

        selected.SetActive(false);

        if (!m_isExperience)
        {
            GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, characterId);
            GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);

            // GameMoney is assumed when the character has no store entry.
            CommonDefine.CostType costType = CommonDefine.CostType.GameMoney;
            if (storeInfo != null)
            {
                costType = storeInfo.GetCostType(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);
            }

            if (character != null)
            {
                bool isSelected = characterId == GameCharacterManager.Instance.GetCurrentCharacterID(m_game);

                TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(characterId);
                if (trainingInfo != null)
                {
                    // A character bought with Pumpkin never gets a resell button, whether or not
                    // it is training.
                    btnResell.SetActive((!m_isExperience) && (costType != CommonDefine.CostType.Pumpkin));

                    // Finished training shows the confirm button; unfinished training shows the
                    // unserviceable marker, and selecting or levelling up stays hidden.
                    if (trainingInfo.IsComplete)
                    {
                        btnTrainingConfirm.SetActive(true);
                    }
                    else
                    {
                        btnUnserviceability.SetActive(true);
                    }
                }
                else
                {
                    selected.SetActive(isSelected);

                    btnSelect.SetActive(!isSelected);
                    // Level up is offered only below max level, but selecting is offered whenever
                    // this is not the current character.
                    btnLevelUp.SetActive(!character.IsMaxLevel());
                    btnResell.SetActive((!m_isExperience) && (costType != CommonDefine.CostType.Pumpkin));
                }
            }
            else
            {
                // Only the buy button matching the current cost type is shown, alongside the
                // no-possession marker.
                btnBuy.SetActive(costType == CommonDefine.CostType.GameMoney);
                btnCashBuy.SetActive(costType == CommonDefine.CostType.Cash);
                btnPumpkin.SetActive(costType == CommonDefine.CostType.Pumpkin);
                btnNoPossession.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only unowned characters with a store entry get a price, written into the label for their
    /// cost type; the other price labels are left unchanged.
    /// </summary>
    void SetBuyInfo(int characterId)
    {
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, characterId);
        if (character == null)
        {
            GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);
            if (storeInfo != null)
            {
                // Cost type and cost both depend on the account level and recommend count, so they
                // can differ between players.
                CommonDefine.CostType type = storeInfo.GetCostType(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);
                int cost = storeInfo.GetCost(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);

                if (type == CommonDefine.CostType.GameMoney)
                {
                    labelPrice.text = Localization.instance.Get("Number", cost);
                }
                else if (type == CommonDefine.CostType.Cash)
                {
                    labelCashPrice.text = Localization.instance.Get("Number", cost);
                }
                else if (type == CommonDefine.CostType.Pumpkin)
                {
                    labelPumpkinPrice.text = Localization.instance.Get("Number", cost);
                }
            }
        }
    }

    void SetNewInfo(int characterId)
    {
        GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);
        if (storeInfo != null && !m_isExperience)
        {
            // The mark appears for any store condition other than None, and its sprite is chosen
            // by that condition.
            newObj.SetActive(CommonDefine.StoreItemCondition.None != storeInfo.StoreItemCondition);

            if (newObj.activeSelf)
            {
                spriteNew.spriteName = CommonSpriteName.GetItemConditionMark(storeInfo.StoreItemCondition);
                spriteNew.MakePixelPerfect();
            }
        }
        else
        {
            newObj.SetActive(false);
        }
    }

    void SetLockInfo(int characterId)
    {
        // Experience slots and owned characters never show the purchase lock.
        if (m_isExperience)
        {
            lockObj.SetActive(false);
            return;
        }

        GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, characterId);
        if (character != null)
        {
            lockObj.SetActive(false);
            return;
        }

        GameCharacterStoreInfo info = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);
        if (info != null)
        {
            // A true result means the purchase conditions are met, so the lock is shown only when
            // the check fails.
            bool isBuyConditionMet = info.IsBuyConditionCheck(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);
            lockObj.SetActive(!isBuyConditionMet);
        }
        else
        {
            lockObj.SetActive(false);
        }

        // lockObj can only be active here if info was found, because the branch without store info
        // turns it off.
        if (lockObj.activeSelf)
        {
            string text = string.Empty;
            // With IsConditionLogic both requirements are listed on two lines; otherwise only
            // unmet ones are named, and if both are unmet the invite message replaces the level
            // message.
            if (info.IsConditionLogic)
            {
                text = string.Format("{0}\n{1}", Localization.instance.Get("Buy_Lock_Level", info.ConditionUserLev), Localization.instance.Get("Buy_Lock_Invite", info.ConditionInviteCnt));
            }
            else
            {
                if (AccountManager.Instance.LoginInfo.Level < info.ConditionUserLev)
                {
                    text = Localization.instance.Get("Buy_Lock_Level", info.ConditionUserLev);
                }

                if (AccountManager.Instance.RecommendCount < info.ConditionInviteCnt)
                {
                    text = Localization.instance.Get("Buy_Lock_Invite", info.ConditionInviteCnt);
                }
            }
            labelLock.text = text;
        }
    }

    /// <summary>
    /// Shows the training panel only while training is unfinished, and fills in the remaining time
    /// and the cost of finishing at once.
    /// </summary>
    void UpdateTrainingInfo(int characterId)
    {
        if (m_isExperience)
        {
            trainingObj.SetActive(false);
            return;
        }

        // Stays false unless unfinished training is found, so the panel is hidden for idle or
        // completed characters.
        bool bainingLock = false;

        TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(characterId);
        if (trainingInfo != null)
        {
            if (!trainingInfo.IsComplete)
            {
                GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
                // The cost to finish now depends on grade and the level the training leads to.
                float ignoreCost = GameCharacterInfoManager.Instance.GetLevelUpIgnoreCost(info.Grade, trainingInfo.NextLevel);

                // A negative remaining time is clamped, so overdue training shows 00:00:00 rather
                // than negative fields.
                int left = Mathf.Max(0, trainingInfo.RemainTime);
                // Hours are not wrapped at 24, so whole days are counted in the hours. For
                // example, 90061 seconds (1 day, 1 hour, 1 minute, 1 second) shows as 25:01:01.
                int timeH = left / 3600;
                // Minutes and seconds wrap at 60: 3725 seconds gives 01:02:05.
                int timeM = (left / 60) % 60;
                int timeS = (left % 60);

                labelTrainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", timeH, timeM, timeS);
                labelImmediateTrainingPrice.text = Localization.instance.Get("Contetns_Select_Training_ImmediatelyCompletion", ignoreCost);
                bainingLock = true;
            }
            else if (trainingObj.activeSelf)
            {
                SetConditionBtn(characterId);
            }
        }

        trainingObj.SetActive(bainingLock);
    }

    void ChangeTexture(int charId)
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
        if (info != null)
        {
            // MakePixelPerfect resizes the widget to the new texture's native size.
            texCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.AssetID);
            texCharacter.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Any training record blocks selection, including completed training that still has to be
    /// confirmed.
    /// </summary>
    void Select()
    {
        TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(m_characterId);
        if (trainingInfo != null)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Character_Training_Select"));
        }
        else
        {
            contentsSelectCharacter.ChooseChar(m_characterId);
        }
    }

    /// <summary>
    /// Only owned characters below their max level open the upgrade popup; at max level an error
    /// popup appears instead.
    /// </summary>
    void Upgrade()
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(m_characterId);
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, m_characterId);
        if (character != null)
        {
            if (info.MaxLevel > GetCharacterLevel(m_characterId))
            {
                contentsSelectCharacter.PlayPopupUpgrade(m_characterId);
            }
            else
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_AlreadyMaxLev"));
            }
        }
    }

    /// <summary>
    /// Complete comes from the confirm button and Immediate from the pay-to-finish popup; both go
    /// to LevelUpChar.
    /// </summary>
    void TrainigConfirm(CommonDefine.TrainingAction trainingAction)
    {
        contentsSelectCharacter.LevelUpChar(m_characterId, trainingAction);
    }

    /// <summary>
    /// Experience slots read the trial level; owned characters use their real level; any other
    /// character counts as level 1, which drives its gauge, bonus and skill preview.
    /// </summary>
    int GetCharacterLevel(int characterId)
    {
        if (m_isExperience)
        {
            ExperienceInfo.ExperienceChar expChar = ExperienceInfo.Instance.GetExperienceChar(m_game, characterId);
            return expChar.characterLevel;
        }

        GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, characterId);
        if (character != null)
        {
            return character.Level;
        }

        return 1;
    }

    void Buy()
    {
        GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(m_characterId);
        if (storeInfo != null)
        {
            GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_characterId);

            CommonDefine.CostType costType = storeInfo.GetCostType(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);
            int cost = storeInfo.GetCost(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);

            // The message key ends with the cost type's enum name and is given the cost and the
            // character name.
            string text = Localization.instance.Get("MessageBox_BuyCharacter_" + costType.ToString(), cost, charInfo.Name);

            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.BuyCharacter, text, BuyOk, null);
        }
    }

    /// <summary>
    /// The condition is checked again at confirmation: Ignore is passed when the purchase
    /// conditions are not met, Check when they are.
    /// </summary>
    void BuyOk()
    {
        CommonDefine.ConditionCheckType conditionCheck = CommonDefine.ConditionCheckType.None;

        GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(m_characterId);

        bool isBuyConditionMet = storeInfo.IsBuyConditionCheck(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.RecommendCount);
        if (!isBuyConditionMet)
        {
            conditionCheck = CommonDefine.ConditionCheckType.Ignore;
        }
        else
        {
            conditionCheck = CommonDefine.ConditionCheckType.Check;
        }

        // The purchase is sent with the store index, not the character id.
        contentsSelectCharacter.BuyChar(storeInfo.StoreIndex, conditionCheck);
    }

    /// <summary>
    /// Training that is still running gets a warning popup first, whose OK leads to the normal
    /// price popup, so resale mid-training needs two confirmations.
    /// </summary>
    void Resell()
    {
        bool isTraining = false;

        TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(m_characterId);
        if (trainingInfo != null)
        {
            isTraining = !trainingInfo.IsComplete;
        }

        if (!isTraining)
        {
            GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, m_characterId);
            if (character != null)
            {
                // The resale price depends on the character's grade and current level.
                float price = GameCharacterInfoManager.Instance.GetResellingPrice(character.CharacterInfo.Grade, character.Level);

                string text = Localization.instance.Get("MessageBox_Character_Resell", price);
                MessageBoxManager.Instance.PlayOkCancelPopup(text, ReSellOk, null);
            }
        }
        else
        {
            string text = Localization.instance.Get("MessageBox_Character_Training_Resell");
            MessageBoxManager.Instance.PlayOkCancelPopup(text, TrainingResellOk, null);
        }
    }

    void ReSellOk()
    {
        contentsSelectCharacter.SellChar(m_characterId);
    }

    /// <summary>
    /// Second step of resale during training, showing the same price confirmation as Resell.
    /// </summary>
    void TrainingResellOk()
    {
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(m_game, m_characterId);
        if (character != null)
        {
            float price = GameCharacterInfoManager.Instance.GetResellingPrice(character.CharacterInfo.Grade, character.Level);

            string text = Localization.instance.Get("MessageBox_Character_Resell", price);
            MessageBoxManager.Instance.PlayOkCancelPopup(text, ReSellOk, null);
        }

    }

    /// <summary>
    /// Without a training record the player is told to start training first; otherwise the popup
    /// names the localized cost type and the amount.
    /// </summary>
    void ImmediateTrainingComplete()
    {
        TrainingInfo trainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(m_characterId);
        if (trainingInfo == null)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_Training_ShouldTrainFirst"));
            return;
        }

        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(m_characterId);
        CommonDefine.CostType costType = GameCharacterInfoManager.Instance.GetLevelUpIgnoreCostType(info.Grade, trainingInfo.NextLevel);
        // The cost type name is localized through a GiftItem key built from the enum name.
        string sCostType = Localization.instance.Get(string.Format("GiftItem_{0}", costType.ToString()));

        float ignoreCost = GameCharacterInfoManager.Instance.GetLevelUpIgnoreCost(info.Grade, trainingInfo.NextLevel);

        MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_Training_ImmediateComplete", sCostType, ignoreCost), ImmediateTrainingCompleteOk, null);
    }

    void ImmediateTrainingCompleteOk()
    {
        TrainigConfirm(CommonDefine.TrainingAction.Immediate);
    }

    /// <summary>
    /// Free play starts only in experience mode; otherwise the click does nothing.
    /// </summary>
    void PlayExperience()
    {
        if (m_isExperience)
        {
            contentsSelectCharacter.PlayPopupFreePlay(m_game, m_characterId);
        }
    }

    #region button event
    /// <summary>
    /// The three buy buttons share Buy, which reads the cost type from the store entry rather than
    /// from the clicked button.
    /// </summary>
    void OnClickFunction(GameObject go)
    {
        if (go == btnSelect) Select();
        else if (go == btnLevelUp) Upgrade();
        else if (go == btnFreePlay) PlayExperience();
        else if (go == btnBuy || go == btnCashBuy || go == btnPumpkin) Buy();
        else if (go == btnResell) Resell();
        else if (go == btnTrainingConfirm) TrainigConfirm(CommonDefine.TrainingAction.Complete);
        else if (go == btnImmediateTrainingComplete) ImmediateTrainingComplete();
    }
    #endregion
}
