/*
 * A monster type with no members; all of its behaviour comes from MonsterBase.
 */
using UnityEngine;

public class Region : MonsterBase
{
}
