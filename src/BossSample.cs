/*
 * A boss behaviour bound to a BossMain whose attack coroutines do no attack work yet: each clears
 * boss.isLockNewAction and yields once.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using WELVANEX.AttackPatterns;
using DG.Tweening.Core;
using Spine;
using Spine.Unity;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;

public class BossSample : BossBehavie,IBossBehavie
{
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        // Must run before either coroutine, since both dereference boss.
        boss = bossMain;
        return this;
    }

    public void CustomUpdate()
    {

    }

    public override void OnBreaking()
    {
        base.OnBreaking();
    }

    #region ワーズワースの魔剣

    override protected IEnumerator IAttackMode_continueBattle()
    {

        // Only process 0 has a case, and it is empty.
        switch (boss.currentProcess)
        {
            case 0:

                break;
        }

        boss.isLockNewAction = false;
        yield return default;
    }

    override protected IEnumerator　IAttackMode_00()
    {
        boss.isLockNewAction = false;
        yield return default;
    }

    

    #endregion
}
