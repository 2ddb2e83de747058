/*
 * Builds three sorted lists of unlockable title backgrounds, snake skins and Fe skins from the
 * resource database's entries. Each entry is marked locked or unlocked by the installed Steam DLC
 * and a clear-game file. It also reports Steam achievements and stats. Init reads the shared
 * static flags, then filters and splits the entries; ClearTheGame reruns it, and the UI asks for
 * lock tips and list positions. CompleteAchievement finds an achievement by system tag, counts
 * cumulative ones through a Steam stat, sets the achievement and stores stats; ClearLevel turns a
 * level index and difficulty into those calls. Steam calls are skipped when SteamManager is not
 * initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using System.Linq;

/// <summary>
/// Pairs an unlock entry with its lock state; isLock is true when IsMatchActivingDLC rejected the
/// entry's access type during Init.
/// </summary>
public struct UnlockItemObject
{
    public UnlockItemAssetData data;
    public bool isLock;
    public UnlockItemObject(UnlockItemAssetData data, bool isLock)
    {
        this.data = data;
        this.isLock = isLock;
    }
}

public class AchievementManager
{
    /// <summary>
    /// Static, so every AchievementManager instance shares them. Init overwrites the three DLC
    /// flags only when Steam is initialized, and this class only ever sets isClearTheGame to true.
    /// </summary>
    public static bool isDLC_Crowdfunding = false;
    public static bool isDLC_Extra = false;
    public static bool isDLC_HalloweenMini = false;
    public static bool isClearTheGame = false;


    private const int dlcSerial_Crowdfunding = 0; // placeholder: Steam DLC app id
    private const int dlcSerial_Extra = 0; // placeholder: Steam DLC app id
    private const int dlcSerial_HalloweenMini = 0; // placeholder: Steam DLC app id
    /// <summary>
    /// The Steam registrations are kept in fields so they stay referenced; both are null when Steam
    /// was not initialized at construction.
    /// </summary>
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    private CallResult<NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;

    /// <summary>
    /// Rebuilt by Init; each list holds one class type sorted by tagName. The list objects are
    /// replaced on every Init, so a reference kept from before goes stale.
    /// </summary>
    [HideInInspector]
    public List<UnlockItemObject> currentUnLockSnakeSkins = new List<UnlockItemObject>();
    [HideInInspector]
    public List<UnlockItemObject> currentUnLockFeSkins = new List<UnlockItemObject>();
    [HideInInspector]
    public List<UnlockItemObject> currentUnLockTittleBgs = new List<UnlockItemObject>();
    /// <summary>
    /// Registers the Steam callbacks first, then runs Init once so DLC checks and list building
    /// happen on construction.
    /// </summary>
    public AchievementManager()
    {
        if (SteamManager.Initialized)
        {
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            m_NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        }

        Init();
    }

    public void Init()
    {

        // Without Steam the DLC flags keep their previous values, which are false at startup.
        if (SteamManager.Initialized)
        {
            isDLC_Crowdfunding = false;
            isDLC_Crowdfunding = SteamApps.BIsDlcInstalled(new AppId_t(dlcSerial_Crowdfunding));

            isDLC_Extra = false;
            isDLC_Extra = SteamApps.BIsDlcInstalled(new AppId_t(dlcSerial_Extra));

            isDLC_HalloweenMini = false;
            isDLC_HalloweenMini = SteamApps.BIsDlcInstalled(new AppId_t(dlcSerial_HalloweenMini));
        }


        // The clear-game flag comes from whether this file exists at the platform path; it is set
        // to true here and never cleared.
        if (CommonOperateFile.CheckFileExist(CommonOperateFile.AllPlatformdParsePath("evtadex.evtadex", false)) == true)
        {
            isClearTheGame = true;
        }

        List<UnlockItemObject> tempUnlockItems = new List<UnlockItemObject>();//全部的
        currentUnLockSnakeSkins.Clear();
        currentUnLockFeSkins.Clear();
        currentUnLockTittleBgs.Clear();

        // Entries whose access type is not met and whose isHide is set are dropped entirely; every
        // other entry is kept, locked when its condition fails. Example: an Extra item with the
        // Extra DLC missing is kept with isLock true if isHide is false, and omitted if isHide is
        // true. A Default item is always kept unlocked, even when hidden.
        foreach (var item in MyGame.m.resDataBase.GetAchievements())
        {
            bool isUnlock = IsMatchActivingDLC(item.unlockItemAccessType);
            if (isUnlock == false)//非解鎖項目    
            {
                if (item.isHide == true) continue;//不顯示，略過
            }


            var unlockItemObj = new UnlockItemObject(item, !isUnlock);

            tempUnlockItems.Add(unlockItemObj);
        }

        // Entries of any class type other than the three listed are discarded here.
        foreach (var item in tempUnlockItems)
        {
            switch (item.data.unlockItemClassType)
            {
                case UnlockItemClassType.TittleBg:
                    currentUnLockTittleBgs.Add(item);
                    break;
                case UnlockItemClassType.SnakeSkin:
                    currentUnLockSnakeSkins.Add(item);
                    break;
                case UnlockItemClassType.FeSkin:
                    currentUnLockFeSkins.Add(item);
                    break;
            }
        }

        // OrderBy keeps the earlier order for equal tagName values, and ToList creates a new list
        // that is assigned to the field.
        currentUnLockSnakeSkins = currentUnLockSnakeSkins.OrderBy(p => p.data.tagName).ToList<UnlockItemObject>();
        currentUnLockFeSkins = currentUnLockFeSkins.OrderBy(p => p.data.tagName).ToList<UnlockItemObject>();
        currentUnLockTittleBgs = currentUnLockTittleBgs.OrderBy(p => p.data.tagName).ToList<UnlockItemObject>();

    }

    /// <summary>
    /// None and Default always pass; each other listed type passes only when its static flag is
    /// true, and any unlisted type fails.
    /// </summary>
    public bool IsMatchActivingDLC(UnlockItemAccessType inputType)
    {
        switch (inputType)
        {
            case UnlockItemAccessType.None:
            case UnlockItemAccessType.Default:
                return true;
            case UnlockItemAccessType.ClearTheGame:
                if (isClearTheGame == true) return true;
                break;
            case UnlockItemAccessType.CrowdfundingDLC:
                if (isDLC_Crowdfunding == true) return true;
                break;
            case UnlockItemAccessType.Extra:
                if (isDLC_Extra == true) return true;
                break;
            case UnlockItemAccessType.HalloweenMini:
                if (isDLC_HalloweenMini == true) return true;
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Returns the localized unlock tip for a locked entry, or an empty string for an unlocked one.
    /// </summary>
    public string GetLockCondition(UnlockItemObject unlockItemObj)
    {
        if (unlockItemObj.isLock)
        {
            return GetLockConditionByType(unlockItemObj.data.unlockItemAccessType);
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Maps an access type to its langUI tip key; None and unlisted types give an empty string.
    /// </summary>
    public string GetLockConditionByType(UnlockItemAccessType unlockItemAccessType)
    {
        switch (unlockItemAccessType)
        {
            case UnlockItemAccessType.Default:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSettingUnlockTipDefault");
            case UnlockItemAccessType.ClearTheGame:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSettingUnlockTipClearTheGame");
            case UnlockItemAccessType.CrowdfundingDLC:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSettingUnlockTipFundingDLC");
            case UnlockItemAccessType.Extra:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSettingUnlockTipExtra");
            case UnlockItemAccessType.HalloweenMini:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSettingUnlockTipHalloweenMini");
            default:
                return "";
        }

    }

    /// <summary>
    /// Setting the flag before Init makes ClearTheGame entries pass IsMatchActivingDLC. The lists
    /// are then rebuilt with those entries unlocked, and ones that were hidden are now included.
    /// </summary>
    public void ClearTheGame()
    {
        isClearTheGame = true;
        Init();
    }

    /// <summary>
    /// Searches the list for the given class type by tagName and returns the position in its
    /// tagName-sorted order. Example: tags a, b, c and tag c give 2. A tag that is not found also
    /// gives 0, the same as the first entry.
    /// </summary>
    public int GetIndex(UnlockItemClassType achievementClassType, string tag)
    {
        UnlockItemObject[] unLockItemObjs = null;
        switch (achievementClassType)
        {
            case UnlockItemClassType.TittleBg:
                unLockItemObjs = currentUnLockTittleBgs.ToArray();
                break;
            case UnlockItemClassType.SnakeSkin:
                unLockItemObjs = currentUnLockSnakeSkins.ToArray();
                break;
            case UnlockItemClassType.FeSkin:
                unLockItemObjs = currentUnLockFeSkins.ToArray();
                break;
        }

        int index = 0;

        foreach (UnlockItemObject item in unLockItemObjs)
        {
            if (item.data.tagName == tag)
            {
                return index;
            }
            index++;
        }

        return 0;
    }


    /// <summary>
    /// Does nothing without Steam or in the experience version, and logs an error for an unknown
    /// system tag. For a cumulative achievement, num is added to its stat and the achievement is
    /// set only once the total reaches the condition. A one-time achievement is set directly and
    /// num is ignored.
    /// </summary>
    public void CompleteAchievement(string systemTag, int num = 0)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (MyGame.isExperienceVersion)
        {
            return;
        }

        AchievementAssetData _item = MyGame.m.resDataBase.GetAchievementAssetDataDic(systemTag);
        if (_item == null)
        {
            Debug.LogError("systemTag錯了:" + systemTag);
            return;
        }
        if (_item.isCumulative)
        {
            if (CountSteamAchievement(_item, num))
            {
                UnlockAchievement(_item.achievementSteamTag);
            }
        }
        else
        {
            UnlockAchievement(_item.achievementSteamTag);
        }
        // Stats are stored in both branches, so a cumulative stat that was only incremented is
        // stored too.
        ApplyAchinevement();
    }

    /// <summary>
    /// Reads the current stat, adds count and compares the total with numberCondition. Example:
    /// stat 4, count 1 and condition 5 give 5, which returns true without writing the stat. With
    /// condition 10 the stat is set to 5 and false is returned.
    /// </summary>
    private bool CountSteamAchievement(AchievementAssetData item, int count)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        int achievementNum = 0;

        if (string.IsNullOrEmpty(item.statsSteamTag))
        {
            Debug.LogError("沒有設定累積值得Tag卻拿來做Count的計算");
            return false;
        }

        // With numberCondition 0 the warning is only logged, and any total of zero or more then
        // meets the condition.
        if (item.numberCondition == 0)
        {
            Debug.LogError("注意:累積型的成就,沒有填寫條件數量,是否應該轉為單次型成就?");
        }

        // A failed read is logged but does not return; the count goes on from whatever value
        // GetStat wrote to achievementNum.
        if (!SteamUserStats.GetStat(item.statsSteamTag, out achievementNum))
        {
            Debug.LogError("statsSteamTag  : " + item.statsSteamTag + "  沒成功");
        }

        achievementNum += count;

        if (achievementNum >= item.numberCondition)
        {
            return true;
        }

        AllplatformsSetStat(item.statsSteamTag, achievementNum);
        Debug.Log(achievementNum);
        return false;
    }
    /// <summary>
    /// Steam SetStat changes the stat locally; it reaches the server when ApplyAchinevement calls
    /// StoreStats.
    /// </summary>
    void AllplatformsSetStat(string statsNametag, int statNum)
    {
        SteamUserStats.SetStat(statsNametag, statNum);
    }
    private void UnlockAchievement(string systemTag)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamUserStats.SetAchievement(systemTag);
    }
    /// <summary>
    /// StoreStats uploads the stats and achievements set so far.
    /// </summary>
    private void ApplyAchinevement()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamUserStats.StoreStats();
    }


    /// <summary>
    /// Only logs whether the Steam overlay opened or closed.
    /// </summary>
    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive != 0)
        {
            Debug.Log("Steam Overlay has been activated");
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
        }
    }


    /// <summary>
    /// Treats a success flag other than 1, or an IO failure, as an error; either way the result is
    /// only logged.
    /// </summary>
    private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        if ((pCallback.m_bSuccess != 1) || bIOFailure)
        {
            Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
        }
        else
        {
            Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
        }
    }

    /// <summary>
    /// Maps a cleared level index to its boss achievement tags, passing 1 each time. The normal tag
    /// is always completed, hard is added at difficultyValue 2 or more and nightmare at 3 or more.
    /// So difficulty 3 completes all three, each with its own StoreStats. Unlisted indices do
    /// nothing.
    /// </summary>
    public void ClearLevel(int levelIndex)
    {
        if (MyGame.isExperienceVersion)
        {
            return;
        }

        switch (levelIndex)
        {
            case 13:
                CompleteAchievement("ACHV_ClearBoss_1_1_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_1_1_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_1_1_nightmare", 1);
                break;
            case 14:
                CompleteAchievement("ACHV_ClearBoss_1_2_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_1_2_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_1_2_nightmare", 1);
                break;
            case 15:
                CompleteAchievement("ACHV_ClearBoss_1_3_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_1_3_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_1_3_nightmare", 1);
                break;
            case 18:
                CompleteAchievement("ACHV_ClearBoss_1_4_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_1_4_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_1_4_nightmare", 1);
                break;


            case 21:
                CompleteAchievement("ACHV_ClearBoss_2_1_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_2_1_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_2_1_nightmare", 1);
                break;
            case 23:
                CompleteAchievement("ACHV_ClearBoss_2_2_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_2_2_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_2_2_nightmare", 1);
                break;
            case 24:
                CompleteAchievement("ACHV_ClearBoss_2_3_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_2_3_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_2_3_nightmare", 1);
                break;
            case 30:
                CompleteAchievement("ACHV_ClearBoss_Clown_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Clown_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Clown_nightmare", 1);
                break;


            case 44:
                CompleteAchievement("ACHV_ClearBoss_3_2_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_3_2_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_3_2_nightmare", 1);
                break;
            case 46:
                CompleteAchievement("ACHV_ClearBoss_3_3_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_3_3_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_3_3_nightmare", 1);
                break;
            case 43:
                CompleteAchievement("ACHV_ClearBoss_3_1_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_3_1_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_3_1_nightmare", 1);
                break;

            case 32:
                CompleteAchievement("ACHV_ClearBoss_Samurai_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Samurai_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Samurai_nightmare", 1);
                break;

            case 47:
                CompleteAchievement("ACHV_ClearBoss_Leader_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Leader_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Leader_nightmare", 1);
                break;
            case 41:
                CompleteAchievement("ACHV_ClearBoss_Archon_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Archon_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Archon_nightmare", 1);
                break;
            case 45:
                CompleteAchievement("ACHV_ClearBoss_ArchonEX_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_ArchonEX_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_ArchonEX_nightmare", 1);
                break;

            case 48:
                CompleteAchievement("ACHV_ClearBoss_Hime_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Hime_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Hime_nightmare", 1);
                break;

            case 49:
                CompleteAchievement("ACHV_ClearBoss_Self_normal", 1);
                if (MyGame.difficultyValue >= 2) CompleteAchievement("ACHV_ClearBoss_Self_hard", 1);
                if (MyGame.difficultyValue >= 3) CompleteAchievement("ACHV_ClearBoss_Self_nightmare", 1);
                break;
            // This index completes a single achievement regardless of difficulty.
            case 50:
                CompleteAchievement("ACHV_Drama_RealClear", 1);
                break;
        }
    }
}
