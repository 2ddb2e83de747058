/*
 * Declares a UIBase subclass that adds no fields or methods of its own.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class UICoinsBag : UIBase
{
}
