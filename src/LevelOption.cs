/*
 * Serializable inspector data for one level option: an option name and, when hasCondition is set,
 * a condition type whose matching threshold field (hurt limit or time limit) is the only one
 * shown.
 */
using UnityEngine;
using TMPro;
using Sirenix.OdinInspector;
using DG.Tweening;
/// <summary>
/// 關卡選項(文件)
/// </summary>
[System.Serializable]
public class LevelOption
{
    private bool isLock;
    private string mathchLogIndex;

    [GUIColor(0.44f, 0.5f, 0.98f, 1f)]
    public OptionName optionName;

    public bool hasCondition;

    [ShowIf("hasCondition", true)]
    public LevelOptionConditionType conditionsType;

    [ShowIf("conditionsType", LevelOptionConditionType.HurtLimit, true)]
    public float hurtLimitTimes;

    [ShowIf("conditionsType", LevelOptionConditionType.TimeLimit, true)]
    public float needSec;
}
