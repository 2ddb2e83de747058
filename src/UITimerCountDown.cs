/*
 * Counts elapsed time upward and shows it in textMesh. isStop starts false, so counting begins
 * with the first Update. Each Update adds scaled delta time unless StopCount was called or
 * MyGame.gameStop is set. ResetCount and SetCount change the value and refresh the text at once,
 * without starting or stopping the count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UITimerCountDown : UIBase
{
    public TextMeshProUGUI textMesh;
    float timerCount;
    bool isStop;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }
    public void Update()
    {
        if (isStop)
        {
            return;
        }
        if (MyGame.gameStop)
        {
            return;
        }
        timerCount += Time.deltaTime;

               
        textMesh.text = GetString();
    }

    public void ResetCount()
    {
        timerCount = 0;
        textMesh.text = GetString();
    }
    public void SetCount(float value)
    {
        timerCount = value;
        textMesh.text = GetString();
    }
    public void StartCount()
    {
        isStop = false;
    }

    public void StopCount()
    {
        isStop = true;
    }
    public float GetCount()
    {
        return timerCount;
    }
    public string GetString()
    {
        // The text is AngleTool's time format and its float string, joined by an apostrophe.
        return AngleTool.GetTimeFomat(timerCount) +"'"+ AngleTool.GetFloatString(timerCount, true);
    }
    public override void Open()
    {
        base.Open();
       
    }
    public override void Close()
    {
        Hide();
        base.Close();
    }
  
}
