// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): inspector markers that keep their arguments; they change nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType
    {
        None,
        Info,
        Warning,
        Error
    }

    public enum ObjectFieldAlignment
    {
        Left,
        Center,
        Right
    }

    public class BoxGroupAttribute : Attribute
    {
        public readonly string GroupName;
        public readonly float Order;

        public BoxGroupAttribute(string group, float order = 0)
        {
            GroupName = group;
            Order = order;
        }
    }

    /// <summary>
    /// Only the empty constructor exists; Odin's Button also takes a name or a button size.
    /// </summary>
    public class ButtonAttribute : Attribute
    {
    }

    public class ColorPaletteAttribute : Attribute
    {
    }

    public class DetailedInfoBoxAttribute : Attribute
    {
        public readonly string Message;
        public readonly string Details;
        public readonly InfoMessageType InfoMessageType;

        public DetailedInfoBoxAttribute(string message, string details, InfoMessageType infoMessageType = InfoMessageType.Info)
        {
            Message = message;
            Details = details;
            InfoMessageType = infoMessageType;
        }
    }

    public class EnableIfAttribute : Attribute
    {
        public readonly string Condition;

        public EnableIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    public class GUIColorAttribute : Attribute
    {
        public readonly string GetColor;
        public readonly float R, G, B, A;

        public GUIColorAttribute(string getColor)
        {
            GetColor = getColor;
        }

        public GUIColorAttribute(float r, float g, float b, float a = 1f)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    public class HideIfAttribute : Attribute
    {
        public readonly string Condition;
        public readonly object Value;

        /// <summary>
        /// optionalValue is required here; Odin also accepts a condition alone and an animate flag,
        /// and such uses do not compile against this class.
        /// </summary>
        public HideIfAttribute(string condition, object optionalValue)
        {
            Condition = condition;
            Value = optionalValue;
        }
    }

    public class HideLabelAttribute : Attribute
    {
    }

    public class InfoBoxAttribute : Attribute
    {
        public readonly string Message;

        public InfoBoxAttribute(string message)
        {
            Message = message;
        }
    }

    public class LabelTextAttribute : Attribute
    {
        public readonly string Text;

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public readonly float MinValue;
        public readonly float MaxValue;
        public readonly bool ShowFields;

        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ShowFields = showFields;
        }
    }

    public class MultiLinePropertyAttribute : Attribute
    {
        public readonly int Lines;

        public MultiLinePropertyAttribute(int lines)
        {
            Lines = lines;
        }
    }

    public class PreviewFieldAttribute : Attribute
    {
        public readonly float Height;
        public readonly ObjectFieldAlignment Alignment;

        public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment)
        {
            Height = height;
            Alignment = alignment;
        }
    }

    public class PropertyTooltipAttribute : Attribute
    {
        public readonly string Tooltip;

        public PropertyTooltipAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public readonly string Condition;
        public readonly object Value;
        public readonly bool Animate;

        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }

        public ShowIfAttribute(string condition, object optionalValue, bool animate = true)
        {
            Condition = condition;
            Value = optionalValue;
            Animate = animate;
        }
    }

    public class ShowInInspectorAttribute : Attribute
    {
    }

    public class TitleAttribute : Attribute
    {
        public readonly string Title;

        public TitleAttribute(string title)
        {
            Title = title;
        }
    }

    public class TitleGroupAttribute : Attribute
    {
        public readonly string GroupName;

        public TitleGroupAttribute(string title)
        {
            GroupName = title;
        }
    }
}
