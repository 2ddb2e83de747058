/*
 * Declares the contracts and inspector-edited data for bosses and self-destructing minions.
 * Components implementing IBossBehavie are bound to a BossMain through SetBehavie and then driven
 * each frame through CustomUpdate, switched between attack modes and stopped. The serializable
 * structs describe each attack phase as a list of skill indexes with per-skill float arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region BossMain

public interface IBomberMinionBehavie
{
    bool isConnected { get; set; }
    IBomberMinionBehavie SetBehavie(Bomber bomber);
    void Active();
    void Dead();
}

public interface IBossBehavie
{
    void CustomUpdate();
    /// <summary>
    /// Callers that name no mode leave index at -1, and the implementer decides how to read that.
    /// </summary>
    void TriggerAttackMode(bool isCustom, int index = -1);
    int GetCurrentAttackModeNum();
    void RefreshAttackBox(AttackSkillBox attackSkillBox);
    void OnBreaking();
    void StopAction();
    IBossBehavie SetBehavie(BossMain bossMain);
}

public interface IFireBehavie
{
    IEnumerator IFire();
}

[System.Serializable]
public struct SuccessDramaData
{
    [Header("標註用,無實際效果")]

    [Sirenix.OdinInspector.GUIColor(249f / 255f, 127f / 255f, 112f / 255f, 1f)]
    public string matchEventTag;
    [Sirenix.OdinInspector.GUIColor(249f / 255f, 127f / 255f, 112f / 255f, 1f)]
    public int matctLevelID;
    [Sirenix.OdinInspector.GUIColor(1f, 238f / 255f, 196f / 255f, 1f)]
    public ExecuteOptionData[] dramaPairs;
}

[System.Serializable]
public struct AttackSkillBox
{
    [Sirenix.OdinInspector.HideLabel, Sirenix.OdinInspector.Title("此階段是否可接關")]
    [SerializeField] public bool isTheContinuePoint;
    public bool isAttackModePhaseFirst;
    /// <summary>
    /// ShowIf makes this field visible in the Odin inspector only while isAttackModePhaseFirst is
    /// ticked.
    /// </summary>
    [Sirenix.OdinInspector.ShowIf("isAttackModePhaseFirst")] public bool isIgnorePhaseFirst;
    public bool dontClearOnBreaking;
    [Header("是否有護盾")] public bool isShield;
    [Header("是否有護盾(困難)")] public bool isShieldForDifficulty;
    public int[] attackSkillIndexs;
    public AttackSkillDara[] attackSkillDaras;
}

[System.Serializable]
public struct AttackSkillDara
{
    public int matchAttackSkillIndex;
    public float[] args;
}
#endregion
