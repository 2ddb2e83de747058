/*
 * Monster whose attack collision stays off from Start until the base class calls Action on
 * entering the Action state.
 */
using UnityEngine;
using UnityEngine.UIElements;
// CAN 旗標系統
using MyCanFunc = CanFlag.MyCanFunc;
using CanFlag;
/// <summary>
/// 爆炸物
/// </summary>
public class Exploder : MonsterBase
{
    protected override void Start()
    {
        SwitchAttackCollision(false);
        base.Start();
    }
    protected override void Action()
    {
        SwitchAttackCollision(true);
        base.Action();
    }
}
