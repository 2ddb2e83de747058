/*
 * Keeps a list of instances of a prefab and hands out inactive ones before making new ones. Create
 * scans for the first element that reports inactive, reactivates it and returns it, and
 * instantiates sample under group only when none is free. Sleeping goes through each element's
 * SetActive, so whether an element counts as free depends on its UI or non-UI mode.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
//使用方式，將此script加入空gameObject上，在設定sample，並指定好Group名稱，並給予相同名稱
//建議使用方法:在start中要先配置好空的GameObject進物件池中，Create()此為取得物件池的該物件
//Sleep()此為讓該項目休息時使用，現在該Create()會回傳特定的物件以便用於設定其恢復時的數值
public class CommonPool : MonoBehaviour
{
  
    public GameObject sample;
    public Transform group;
    List<CommonPoolElement> pool = new List<CommonPoolElement>();

    private CommonPoolElement GetPool()
    {
      
        foreach (CommonPoolElement element in pool)
        {
            if (!element.IsActive())
            {
                return element;
            }
        }
        return null;
    }

    public CommonPoolElement Create()
    {
        CommonPoolElement commonPoolElement = GetPool();
        if (commonPoolElement == null)
        {
            // The sample must carry a CommonPoolElement. A new instance is returned without a
            // SetActive call, so it relies on starting out active.
            GameObject newObject = GameObject.Instantiate(sample, group);
            commonPoolElement = newObject.GetComponent<CommonPoolElement>();
            pool.Add(commonPoolElement);
            return commonPoolElement;
        }
        else
        {
            commonPoolElement.SetActive(true);
            return commonPoolElement;
        }
    }

    public void AllSleep()
    {
        foreach (CommonPoolElement element in pool)
        {
            element.SetActive(false);
        }
    }

    public void ActiveCustomObjectNum(int num)
    {
        // Everything is put to sleep first, so num elements end up active, reusing pooled ones in
        // list order before creating more.
        AllSleep();
        for (int i = 0; i < num; i++)
        {
            Create();
        }

    }

    public void SortActivedTransform()
    {

    }

    //得到目前已經被Active的所有物件
    public List<CommonPoolElement> GetActivedObjects()
    {
        // Returns a new list on each call, in pool order.
        List<CommonPoolElement> activedObjects = new List<CommonPoolElement>();
        foreach (var poolElement in pool)
        {
            if (poolElement.IsActive())
            {
                activedObjects.Add(poolElement);
            }
        }
        return activedObjects;
    }

    public CommonPoolElement FindMatchElementHasAwake(int id)
    {
        foreach (var poolElement in pool)
        {
            // IDs are whatever callers set with SetID; elements never given one keep -1.
            if (poolElement.IsActive() && poolElement.GetID() == id)
            {
                return poolElement;
            }
        }
        return null;
    }

}
