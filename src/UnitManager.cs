using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The units on the battle field: the player's heroes on one side, the units they can hit on the
/// other.
/// </summary>
public class UnitManager : MonoBehaviour
{
    public static UnitManager ins;

    public List<Unit> units = new List<Unit>();

    private void Awake()
    {
        ins = this;
    }

    public HeroUnit[] GetPlayerHeroOnField()
    {
        return units.OfType<HeroUnit>().Where(h => h.unitSide == EUnitSide.Player).ToArray();
    }

    public List<Unit> GetHitableUnits()
    {
        return units.Where(u => !(u is HeroUnit hero && hero.unitSide == EUnitSide.Player) && u.isLive_canTarget).ToList();
    }
}
