/*
 * Unlock item asset with a display name, access and class types and a hide flag; Init overwrites
 * tagName with the asset's own name.
 */
using UnityEngine;
using Sirenix.OdinInspector;
[CreateAssetMenu(menuName = "UnlockItemAssetData")]
public class UnlockItemAssetData : ScriptableObject
{
    /// <summary>
    /// 是否使用自訂命名
    /// </summary>
    private bool isUseCommonPerfab;
    [EnableIf("isUseCommonPerfab")]
    public string tagName;


    public string displayName;

    public UnlockItemAccessType unlockItemAccessType;
    public UnlockItemClassType unlockItemClassType;

    public bool isHide;


    public void Init()
    {        
        tagName = name;

    }
}
