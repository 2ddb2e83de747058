/*
 * One-shot exit sequence. It locks player movement and commands, walks the player upward, fades
 * the scene to black, and after about 5.5 s loads a fixed story level.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerBlack : Enity
{
    private bool hasTrigger;
    public void Trigger()
    {
        // The first call wins; the flag is never reset, so the sequence cannot start twice.
        if (hasTrigger) { return; }
        hasTrigger = true;
        MyGame.m.stand.isLockPlayerInputMove = true;
        MyGame.m.stand.isLockPlayerInputCommand = true;
        MyGame.m.stand.ForceDirMove(BtnKey.Up);
        MyGame.m.uiTransferBG.CoverGameScene(true, Color.black, 0.25f);
        StartCoroutine(ITrigger());
    }
    IEnumerator ITrigger()
    {
        yield return new WaitForSeconds(2.5f);
        // The second cover call uses 8f instead of 0.25f while the screen stays black, and the
        // level load follows 3 s later.
        MyGame.m.uiTransferBG.CoverGameScene(true, Color.black, 8f);
        yield return new WaitForSeconds(3f);
        MyGame.m.gamePhaseManeger.LoadingEnterStoryLevelNew("Zone00standard");
    }
}
