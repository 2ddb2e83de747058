/// <summary>
/// Serializable settings for automatic reduction, with its time, speed and minimum limit.
/// </summary>
[System.Serializable]
public struct EnityRegionData
{
    public bool isCanAutoReduce;
    public float autoReduceTime;
    public float autoReduceSpeed;
    public float autoReduceMinLimit;
}
