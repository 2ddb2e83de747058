/*
 * Subclass of Tutorial with no members of its own, so it inherits all behaviour unchanged.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TutorialAndroid : Tutorial
{
    //------------安卓的獨立分支


}
