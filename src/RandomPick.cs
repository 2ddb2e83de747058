using System.Reflection.Emit;
using UnityEngine;

/// <summary>
/// 隨機揀選抽象
/// </summary>
public class RandomPick : MonoBehaviour
{
}
