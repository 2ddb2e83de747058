/// <summary>
/// Achievement resources. UIListTabsManager imports it and its nested classes with using static
/// but reads none of their members.
/// </summary>
public class AchievementRes
{
    public class Element
    {
    }

    public class TriggerArgs
    {
    }
}
