/*
 * Tracks a player's progress: per-level solution records, total experience with the level derived
 * from it, and a capped delete-energy meter. Load replaces the level records from saved data and
 * rebuilds level and leftover experience from the total through PlayerLevelRefresh. Battle results
 * go from GetLevelOptionState into RefreshPlayerLevelState, which creates or merges a
 * PlayerLevelState whose option flags only ever turn on. Several methods act on
 * MyGame.m.playerAccount rather than this, so they change this object only when it is that
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViursObject
{
    public int virusIndex;
}

public class PlayerAccount
{
    /// <summary>
    /// RefreshPlayerLevelState adds a record only when GetMatchPlayerLevelState finds none, so that
    /// path keeps one record per level index; Load swaps in the saved list wholesale.
    /// </summary>
    List<PlayerLevelState> playerLevelStates = new List<PlayerLevelState>();

    List<int> levelUpAward = new List<int>();

    float playerSumExp;  //當前累積經驗
    /// <summary>
    /// Experience left inside the current level after PlayerLevelRefresh subtracts each threshold
    /// passed; PlayerGetExp alone does not update it.
    /// </summary>
    float playerCurrentExp;
    int playerLevel;

    public int preLoseLevelIndex = -1;
    public int exitBattleTimes;

    //魔物的吃東東的機制
    [HideInInspector]
    public int touchHeartCount = 0;

    [HideInInspector]
    public float deleteEnergy = 0f;

    [HideInInspector]
    const float deleteEnergyMax = 100;  //達到最大化後可以刪除格子  此時就可以提升玩家等級

    public bool isBookFullOption = false;   //只有完整的解完所有解法才能拿到獎勵


    /// <summary>
    /// Thresholds for each level step in order; the array length caps the level, so with two
    /// entries the highest level is 2.
    /// </summary>
    private float[] playerEveryLevelNeedExp = { 999, 999 };

    public float GetSumExp()
    {
        return playerSumExp;
    }

    public int GetPlayerLevel()
    {
        return playerLevel;
    }

    public float GetplayerCurrentExp()
    {
        return playerCurrentExp;
    }

    /// <summary>
    /// Valid only for indexes 0 and 1 here; at the top level of 2 there is no next threshold in the
    /// array.
    /// </summary>
    public float GetCurrentLevelNeedExp(int playLevel)
    {
        return playerEveryLevelNeedExp[playLevel];
    }

    public List<PlayerLevelState> GetPlayerLevelStates()
    {
        return playerLevelStates;
    }

    /// <summary>
    /// Clamps at the cap, e.g. 90 plus 30 stores 100.
    /// </summary>
    public void AddDeleteEnergy(float value)
    {
        deleteEnergy += value;
        if (deleteEnergy > deleteEnergyMax)
        {
            deleteEnergy = deleteEnergyMax;
        }
    }

    public void AddDeleteCost()
    {
        deleteEnergy = 0;
    }

    /// <summary>
    /// With the meter clamped at 100, 25 energy gives 0.25.
    /// </summary>
    public float GetDeleteEnergyPersent()
    {
        return deleteEnergy / deleteEnergyMax;
    }



    /// <summary>
    /// A record is kept only when it is passed and its level asset allows formatting.
    /// </summary>
    public List<PlayerLevelState> GetCurrentCanFormatPlayerLevelStates()
    {
        List<PlayerLevelState> canFormatLevels = new List<PlayerLevelState>();

        foreach (PlayerLevelState pLevel in MyGame.m.playerAccount.GetPlayerLevelStates())
        {
            if (MyGame.m.resDataBase.GetLevelAssetDataByIndex(pLevel.matchLevelIndex).isCanFormatLevel && pLevel.isPass)
            {
                canFormatLevels.Add(pLevel);
            }
        }

        return canFormatLevels;
    }


    public void BoardcastAward(int level)   //獎勵發表
    {
        MyGame.m.uiBoardcastItemGet.ShowMessage("晶片可裝備上限增加 + 1", Color.red);
    }


    /// <summary>
    /// Raises only the total; call PlayerLevelRefresh afterwards so level and current experience
    /// follow, as FormatLevelCoreToGetExp does.
    /// </summary>
    public void PlayerGetExp(float addExp)  //獲取經驗
    {
        playerSumExp += addExp;
    }

    /// <summary>
    /// The saved playerLevel is replaced by the closing PlayerLevelRefresh, which recomputes it
    /// from the saved total.
    /// </summary>
    public void Load(JsonObject jsonObject)
    {
        playerLevelStates.Clear();
        playerLevelStates = jsonObject.playerLevelStates;
        playerSumExp = jsonObject.playerSumExp;
        playerLevel = jsonObject.playerLevel;
        preLoseLevelIndex = jsonObject.preLoseLevelIndex;
        touchHeartCount = jsonObject.touchHeartCount;
        exitBattleTimes = jsonObject.exitBattleTimes;
        deleteEnergy = jsonObject.deleteEnergy;
        isBookFullOption = jsonObject.isBookFullOption;
        MyGame.m.uiRestartPage.SwitchState(jsonObject.pageState);
        MyGame.m.playerAccount.PlayerLevelRefresh();
    }

    /// <summary>
    /// Greedily spends the total on thresholds in order and stops at the first it cannot pay.
    /// Example: 1500 passes 999 to give level 1 with 501 left, then 501 &lt; 999 stops; 500 gives
    /// level 0 with 500.
    /// </summary>
    public void PlayerLevelRefresh()
    {
        int tempLevel = 0;
        float tempExp = playerSumExp;

        for (int i = 0; i < this.playerEveryLevelNeedExp.Length; i++)
        {
            if (tempExp >= this.playerEveryLevelNeedExp[i])
            {
                tempLevel++;
                tempExp -= this.playerEveryLevelNeedExp[i];
            }
            else
            {
                break;
            }
        }

        playerLevel = tempLevel;
        playerCurrentExp = tempExp;

        Debug.Log($"目前等級:{tempLevel} 目前經驗:{tempExp} 目前總經驗:{this.playerSumExp}");
    }

    /// <summary>
    /// The result has one flag per level option, in option order, which matches the length check in
    /// PlayerLevelState.RefreshOptionPass.
    /// </summary>
    public bool[] GetLevelOptionState(int levelIndex) //從對應的 levelAssetData 拿解法 後 讀狀態
    {
        LevelOption[] levelOptions = MyGame.m.resDataBase.GetLevelAssetDataByIndex(levelIndex).levelOptions;

        bool[] levelIsOptionPass = new bool[levelOptions.Length];

        for (int i = 0; i < levelOptions.Length; i++)
        {
            // Only None and NoContinue can mark a solution; any other condition type stays false.
            // NoContinue counts only when IsNoChanceUsed reports true.
            switch (levelOptions[i].conditionsType)
            {
                case LevelOptionConditionType.None:
                    levelIsOptionPass[i] = true;
                    break;
                case LevelOptionConditionType.NoContinue:
                    if (MyGame.m.uiRestartPage.IsNoChanceUsed())
                    {
                        levelIsOptionPass[i] = true;
                    }
                    break;
            }
        }

        Debug.Log("levelOptions:" + levelOptions.Length);
        Debug.Log("optionStatesUnlock:" + levelIsOptionPass.Length);

        return levelIsOptionPass;
    }

    /// <summary>
    /// A new record stores optionState itself, so the merge that follows leaves its flags
    /// unchanged; an existing record gains any new true flags.
    /// </summary>
    public void RefreshPlayerLevelState(int levelIndex, bool[] optionState)   //比對 0,0,1,0,1 勝利的結果
    {
        PlayerLevelState pState = GetMatchPlayerLevelState(levelIndex);
        if (pState == null)
        {
            pState = new PlayerLevelState(levelIndex, optionState);
            playerLevelStates.Add(pState);
        }

        pState.RefreshOptionPass(optionState);
    }

    public void DisplayPlayerLevelState()
    {
    }

    /// <summary>
    /// Linear search returning the first match, or null; the callers below dereference the result
    /// directly, so the record must already exist.
    /// </summary>
    public PlayerLevelState GetMatchPlayerLevelState(int levelIndex)
    {
        foreach (PlayerLevelState pLevelState in playerLevelStates)
        {
            if (pLevelState.matchLevelIndex == levelIndex)
            {
                return pLevelState;
            }
        }

        return null;
    }

    /// <summary>
    /// isTakeOut makes the core equipment grant happen once per level; it is set only after every
    /// item has been given.
    /// </summary>
    public void GetLevelCoreEquipment(LevelAssetData levelAssetData)
    {
        if (MyGame.m.playerAccount.GetMatchPlayerLevelState(levelAssetData.index).isTakeOut)
        {
            Debug.Log("核心裝備已經拿過了");
            return;
        }

        foreach (EquipmentAssetData coreEquipment in levelAssetData.coreEquipments)
        {
            MyGame.m.myEquipBag.PlayerGetEuipment(coreEquipment.tagName, false, true, false, false);
        }

        MyGame.m.playerAccount.GetMatchPlayerLevelState(levelAssetData.index).isTakeOut = true;
    }

    /// <summary>
    /// Spends the record for experience equal to the energy cap. Example: total 950 plus 100 is
    /// 1050, which passes 999 for level 1 with 51 left; equipment space and the level UI then get
    /// the new values.
    /// </summary>
    public void FormatLevelCoreToGetExp(int index)
    {
        if (MyGame.m.playerAccount.GetMatchPlayerLevelState(index).hasFormat)
        {
            Debug.LogError("已經刪除過了，理論上正常流程不會觸發這邊，請檢查流程有無錯誤");
            return;
        }

        MyGame.m.playerAccount.PlayerGetExp(deleteEnergyMax);
        MyGame.m.playerAccount.PlayerLevelRefresh();

        MyGame.m.myEquipBag.RefreshEquipSpaceMax(MyGame.m.playerAccount.GetPlayerLevel());
        MyGame.m.uiPlayerLevelGet.ForceRefresh(MyGame.m.playerAccount.GetplayerCurrentExp(), MyGame.m.playerAccount.GetPlayerLevel());

        MyGame.m.playerAccount.GetMatchPlayerLevelState(index).hasFormat = true;
    }

    /// <summary>
    /// Marks the record formatted without granting any experience.
    /// </summary>
    public void FormatLevelToGetEquip(int index)  //格式化 但是取代了獲取經驗
    {
        if (MyGame.m.playerAccount.GetMatchPlayerLevelState(index).hasFormat)
        {
            Debug.LogError("已經刪除過了，理論上正常流程不會觸發這邊，請檢查流程有無錯誤");
            return;
        }

        MyGame.m.playerAccount.GetMatchPlayerLevelState(index).hasFormat = true;
    }
}

[System.Serializable]
public class PlayerLevelState
{
    public int matchLevelIndex;
    /// <summary>
    /// One flag per level option; RefreshOptionPass only turns flags on, so a solved option stays
    /// solved.
    /// </summary>
    public bool[] isOptionPass;

    public bool hasFormat;
    public bool isTakeOut;

    public bool isPass;

    Vector2 levelNpcPos;
    int levelNpcPhase;

    /// <summary>
    /// isPass keeps its default of false here.
    /// </summary>
    public PlayerLevelState(int matchLevelIndex, bool[] optionState)
    {
        this.matchLevelIndex = matchLevelIndex;
        isOptionPass = optionState;
        this.hasFormat = false;
        this.isTakeOut = false;
    }

    /// <summary>
    /// Merges by OR, e.g. [F,T,F] with [T,F,F] gives [T,T,F]; null or length-mismatched input logs
    /// an error and changes nothing.
    /// </summary>
    public void RefreshOptionPass(bool[] inputIsOptionPass)
    {
        if (inputIsOptionPass == null || inputIsOptionPass.Length != this.isOptionPass.Length)
        {
            Debug.LogError($"關卡 {matchLevelIndex} 數量對不攏或是NULL");
            return;
        }

        for (int i = 0; i < this.isOptionPass.Length; i++)
        {
            if (inputIsOptionPass[i])
            {
                this.isOptionPass[i] = true;
            }
        }
    }
}
