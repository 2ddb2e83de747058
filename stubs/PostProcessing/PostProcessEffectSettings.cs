// Stand-in for Post Processing v2's effect settings base and attributes (UnityEngine.Rendering.PostProcessing): settings keep their values; nothing renders.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Only AfterStack exists here, with its Post Processing v2 value 2; the real enum also has
    /// BeforeTransparent and BeforeStack.
    /// </summary>
    public enum PostProcessEvent
    {
        AfterStack = 2
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MinMaxAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public MinMaxAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }
}
