/*
 * A monster with a slower action animation speed that takes the music line manager's preTime at
 * start and plays its beat animation when Beat is called.
 */
using UnityEngine;

public class BeatHit : MonsterBase
{
    protected override void Start()
    {
        animSpeed_Action = 0.33f;
        preTime = MyGame.m.myMusicLineManager.preTime;
        base.Start();
    }
    protected override void Update()
    {
        base.Update();
    }

    public void Beat()
    {
        anim.SetTrigger(MyHash.t_beat);
    }
}
