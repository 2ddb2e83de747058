/*
 * Shows item-pickup messages taken from a CommonPool and returns them to sleep as a batch.
 * ShowMessage and ShowEquipGetMessage create an element, fill it and keep it in itemGetElements.
 * Update waits until every kept element reports readyToSleep, then sleeps them all and empties the
 * list. ForceHideCurrentMessage hurries visible elements toward that state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBoardcastItemGet : UIBase
{
    [SerializeField]CommonPool pool;
    List<ItemGetElement> itemGetElements = new List<ItemGetElement>();

    [SerializeField] Transform subAxisForSmall;
    public override void Start()
    {
    }
    public void Update()
    {
        // Nothing to check while no message is on screen.
        if (itemGetElements.Count == 0)
        {
            return;
        }
        bool isHideOver = true;
        foreach (ItemGetElement item in itemGetElements)
        {
            if (!item.readyToSleep)
            {
                isHideOver = false;
                break;
            }
        }
        // Elements are put to sleep only together, once the last of them is ready.
        if (isHideOver)
        {
            foreach (ItemGetElement item in itemGetElements)
            {
                item.DoSleep();
            }
            itemGetElements.Clear();
        }
    }

    public void ShowMessage(string content, Color color)
    {
        ItemGetElement itemGetElement = pool.Create().GetComponent<ItemGetElement>();
        itemGetElement.SetSize(new Vector3(1f, 1f, 1f));
        itemGetElement.Set(content, color);
        // The list is replaced by whatever AngleTool.CheckSameAddInList returns for the new
        // element.
        this.itemGetElements = AngleTool.CheckSameAddInList<ItemGetElement>(itemGetElement,this.itemGetElements);
    }
    public void ShowEquipGetMessage(EquipmentItem equipmentItem,bool isSmall = false)
    {
        SoundManager.m.Play("scene_interactiveShort",true);
        SoundManager.m.Play("scene_getItem",true);
        ItemGetElement itemGetElement = pool.Create().GetComponent<ItemGetElement>();
        itemGetElement.SetEquipGetMessage(equipmentItem);
        itemGetElements = AngleTool.CheckSameAddInList<ItemGetElement>(itemGetElement, itemGetElements);

        // Small messages go under subAxisForSmall, others under the pool's own group.
        if (isSmall)
        {
            itemGetElement.transform.SetParent(subAxisForSmall);
            // SetSize comes after SetParent, which keeps world transform and can change local
            // scale.
            itemGetElement.SetSize(new Vector3(1f,1f,1f));
        }
        else
        {
            itemGetElement.transform.SetParent(pool.group);
            itemGetElement.SetSize(new Vector3(1f, 1f, 1f));
        }
    }

    /// <summary>
    /// Only elements not yet ready are hidden; Update clears the list once all report readyToSleep.
    /// </summary>
    public void ForceHideCurrentMessage()
    {
        foreach (var item in itemGetElements)
        {
            if (!item.readyToSleep)
            {
                item.ForceHide();
            }
        }
    }
}
