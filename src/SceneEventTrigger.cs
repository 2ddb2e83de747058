/*
 * A scene trigger whose state is saved and restored by GameObject name and which advances story
 * counters when fired. Trigger checks an optional prerequisite tag, then asks the story event
 * manager whether its own tag can fire; if so, it refreshes that counter and marks itself done.
 * Load marks it done when the manager reports it cannot trigger or when the save says it already
 * fired. Non-repeating triggers then disable their virtual collision.
 */
using UnityEngine;

public class SceneEventTrigger : Enity
{
    public string TagName
    {
        get
        {
            return this.name;
        }
    }

    [Header("請在ZoneMap裡面自行改寫")]
    public string triggerEventTagName;
    [Header("是否是有計數器條件觸發的?")]
    public bool isCondition;
    [Header("檢查計數器")]
    public string eventConditionTag; // 要檢查的前置觸發事件

    [Header("可重複觸發的(碰撞不會被關掉)")]
    public bool isRepeat;
    bool hasTrigger;

    SceneEventTriggerJsonObject sceneEventTriggerJsonObject = new SceneEventTriggerJsonObject();

    public SceneEventTriggerJsonObject GetSceneEventTriggerJsonObject()
    {
        // Returns the same cached instance on every call, refreshed with the current name and
        // fired state.
        sceneEventTriggerJsonObject.Set(TagName, hasTrigger);
        return sceneEventTriggerJsonObject;
    }

    public void Load(SceneEventTriggerJsonObject sceneEventTriggerJsonObject)
    {
        Debug.Log(string.Format("{0}  {1} ==> {2}", name, triggerEventTagName, MyGame.m.storyEventManager.CheckCanTrigger(triggerEventTagName)));
        if (!MyGame.m.storyEventManager.CheckCanTrigger(triggerEventTagName) || sceneEventTriggerJsonObject.hasTrigger)
        {
            HasTrigger();
        }
        // Writes into the passed save object, not the cached field.
        sceneEventTriggerJsonObject.Set(TagName, hasTrigger);
    }

    public bool Trigger()// 觸發事件
    {
        if (isCondition)
        {
            // 代表此處為dependency
            if (!MyGame.m.storyEventManager.CheckTriggerHasDone(eventConditionTag))
            {
                return false;
            }
        }

        if (MyGame.m.storyEventManager.CheckTriggerCanTrigger(triggerEventTagName))
        {
            string[] sArray = new string[1]{ triggerEventTagName};
            MyGame.m.storyEventManager.RefreshCounter(sArray);
            HasTrigger();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void HasTrigger()
    {
        // Repeatable triggers keep hasTrigger false and their collision on, so they are always
        // saved as not fired.
        if (isRepeat)
        {
            return;
        }

        hasTrigger = true;
        SwitchVirtualCollision(false);
    }
}

[System.Serializable]
public class SceneEventTriggerJsonObject
{
    public string zoneTag;
    public string tagName;
    public bool hasTrigger;

    public void Set(string tagName, bool hasTrigger)
    {
        this.tagName = tagName;
        this.hasTrigger = hasTrigger;
    }

}
