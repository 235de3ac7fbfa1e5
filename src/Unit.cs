using UnityEngine;

/// <summary>
/// A unit on the battle field. It makes itself known to UnitManager when it wakes; it is live
/// while its HP is above 0.
/// </summary>
public class Unit : MonoBehaviour
{
    public int unitCode;
    public UnittHP unitHP = new UnittHP();

    public bool isLive
    {
        get { return unitHP.hp > 0; }
    }

    public bool isLive_canTarget
    {
        get { return isLive && gameObject.activeSelf; }
    }

    protected virtual void Awake()
    {
        UnitManager.ins.units.Add(this);
    }
}
