/*
 * Monster that adds nothing, running the MonsterBase lifecycle unchanged.
 */
using UnityEngine;
// CAN 旗標系統
using MyCanFunc = CanFlag.MyCanFunc;
using CanFlag;
public class Gear : MonsterBase
{
    public Gear()
    {
    }
}
