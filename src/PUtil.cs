using UnityEngine;

public class PUtil
{
    /// <summary>True with a chance of _rate percent: 0 never, 100 always.</summary>
    public static bool IsChance100(int _rate)
    {
        return Random.Range(0, 100) < _rate;
    }
}
