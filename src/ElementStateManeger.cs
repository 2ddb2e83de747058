/// <summary>
/// GamePhaseManeger imports it with using static but reads none of its members.
/// </summary>
public static class ElementStateManeger
{
}
