/*
 * Spawns floating damage numbers and text labels at a world position. The position is optionally
 * offset at random, turned into a screen point scaled for the canvas, and handed to an element
 * from one of two pools. A pooled element counts as free while its GameObject is inactive, which
 * UIDamageNumberElement arranges once its lifetime runs out. When none is free, a new copy of the
 * sample is made under list and kept, so the pools grow and never shrink. Nothing is shown while
 * the battle camera is in 3D view.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDamageNumber : MonoBehaviour
{
    public UIDamageNumberElement sample;
    public UIDamageNumberElement textSample;
    private List<UIDamageNumberElement> pool = new List<UIDamageNumberElement>();
    private List<UIDamageNumberElement> textPool = new List<UIDamageNumberElement>();
    public Transform list;
    public void CreateDamageText(Vector2 inputWorldPos, int damage, bool isRandom, float randomRange = 2, Color color = default, int fontSize = 36, bool isHorizonMove = false)
    {
        // default is transparent black, so a call without a color gets white.
        if (color == default)
        {
            color = Color.white;
        }
        if (MyGame.m.cameraFollow.is3DViweForBattle)
        {
            return;
        }
        var newPos = inputWorldPos;
        // The offset is a random direction times a random length from 0 to randomRange.
        if (isRandom)
        {
            //固定角度來的
            var dir=AngleTool.Angle2dir(UnityEngine.Random.Range(0f, 360f));
            //range內隨機取強度(UnityEngineRandom會把數字取包起來)在取修正後的方向
            newPos =newPos + (dir * UnityEngine.Random.Range(0, randomRange));
        }
        //穿著canvas transfrom位移會被修正
        Vector3 fixPos = MyGame.m.logicCamera.WorldToScreenPoint(newPos) * MyGame.m.canvasScaleValue;
        var element = GetPool();
        //如果找得到沒有被Active過的東西
        if (element != null)
        {
            element.Set(fixPos, damage.ToString(), color, fontSize, isHorizonMove);
        }
        else
        {
            // Set activates the new element before it joins the pool, so GetPool cannot hand it
            // out again until it sleeps.
            element=Instantiate(sample, list);
            element.Set(fixPos, damage.ToString(), color, fontSize, isHorizonMove);
            pool.Add(element);
        }
    }
    public void CreateDamageTextForText(Vector2 inputWorldPos, string textContent, bool isRandom, float randomRange = 2, Color color = default, int fontSize = 36, bool isHorizonMove = false)
    {
        // Same steps as CreateDamageText, but with textSample and its own pool, so numbers and
        // labels never share elements.
        if (color == default)
        {
            color = Color.white;
        }
        if (MyGame.m.cameraFollow.is3DViweForBattle)
        {
            return;
        }
        var newPos = inputWorldPos;
        if (isRandom)
        {
            //固定角度來的
            var dir=AngleTool.Angle2dir(UnityEngine.Random.Range(0f, 360f));
            //range內隨機取強度(UnityEngineRandom會把數字取包起來)在取修正後的方向
            newPos =newPos + (dir * UnityEngine.Random.Range(0, randomRange));
        }
        //穿著canvas transfrom位移會被修正
        Vector3 fixPos = MyGame.m.logicCamera.WorldToScreenPoint(newPos) * MyGame.m.canvasScaleValue;
        var element = GetTextPool();
        //如果找得到沒有被Active過的東西
        if (element != null)
        {
            element.Set(fixPos, textContent, color, fontSize, isHorizonMove);
        }
        else
        {
            element=Instantiate(textSample, list);
            element.Set(fixPos, textContent, color, fontSize, isHorizonMove);
            textPool.Add(element);
        }
    }
    private UIDamageNumberElement GetTextPool()
    {
        // Returns the first inactive element, or null when all are in use.
        foreach (var i in textPool)
        {
            if (!i.gameObject.activeSelf)
            {
                return i;
            }
        }
        return null;
    }
    private UIDamageNumberElement GetPool()
    {
        foreach (var i in pool)
        {
            if (!i.gameObject.activeSelf)
            {
                return i;
            }
        }
        return null;
    }
}
