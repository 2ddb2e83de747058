/*
 * Shows bursts of scrolling error text. Every delayTime seconds, Update appends a line of three
 * codes picked at random from errorArray and copies the text to every label. After the burst,
 * IDoReborn pauses for a random time, moves mainTransform to a random point in rect, clears the
 * text, pauses again and resumes. OnEnable clears the text and stops any pending IDoReborn.
 */
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using TMPro;

public class EffectError : MonoBehaviour
{
    [Header("非UI物件改填這邊")]
    public Transform mainTransform;

    public TextMeshPro[] textMeshArray;

    public Rect rect;
    string[] errorArray = { 
        "0xc004f074", 
        "0x800f0954", 
        "0x803f8001", 
        "0xc00000e", 
        "0x80072f8f", 
        "0xc00000f" 
    };

    float baseHeight = -135f;

    int lineMax = 6;

    const float delayTime = 0.04f;
    const float stayTime = 0.2f;
    const float sleepTime = 0.2f;


    /// <summary>
    /// The first line appears after 0.2 s, and later lines every delayTime (0.04 s).
    /// </summary>
    float delay = 0.2f;

    Coroutine coroutine;

    bool isStop;

    const float heightCut = 40.2f;
    int linePoint;
    void Start()
    {

    }

    void OnEnable()
    {

        if (textMeshArray != null)
        {
            foreach (var item in textMeshArray)
            {
                item.text = "";
            }
        }

        isStop = false;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }


    }

    void Update()
    {
        if (isStop) return;

        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        else
        {
            delay = delayTime;
        }

        linePoint++;

        // The first label holds the accumulated text, which keeps all labels identical.
        var allText = textMeshArray[0].text;


        if (textMeshArray != null)
        {
            for (int i = 0; i < 3; i++)
            {

                allText += AngleTool.PickStringInArray(errorArray) + " ";
            }

            allText += "\n";

            foreach (var item in textMeshArray)
            {
                item.text = allText;
            }
        }

        // linePoint is incremented before this check, so with lineMax 6 a burst writes 7 lines
        // before stopping.
        if (linePoint > lineMax)
        {
            isStop = true;
            coroutine = StartCoroutine(IDoReborn());
        }
    }

    IEnumerator IDoReborn()
    {
        // Each of the two pauses lasts between 0 and sleepTime (0.2 s).
        yield return new WaitForSeconds(Random.Range(0f, sleepTime));
        mainTransform.localPosition = AngleTool.GetRandomPosInSide(rect);
        // Resetting the counter lets the next burst write a full set of lines again.
        linePoint = 0;
        if (textMeshArray != null)
        {
            foreach (var item in textMeshArray)
            {
                item.text = "";
            }
        }

        yield return new WaitForSeconds(Random.Range(0f, sleepTime));
        isStop = false;
    }

}
