/*
 * Each table is loaded once, from a JSON text asset under Resources, when its class is first used,
 * and its rows are keyed for lookup. DicTable<T>.Load parses the asset into rows. Each Dic class's
 * static initializer then either builds a dictionary by id or index or takes a maximum. DicHero
 * also indexes each hero's ratings, so GetSkillOrder reaches skill orders from a hero id and a
 * rating in two lookups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A data table: the text asset of the table's name under Resources, a JSON object whose "rows"
/// array holds one object per row.
/// </summary>
public class DicTable<T>
{
    public List<T> rows;

    public static List<T> Load(string _name)
    {
        // JsonUtility fills the public rows field from the asset's rows array.
        return JsonUtility.FromJson<DicTable<T>>(Resources.Load<TextAsset>(_name).text).rows;
    }
}

public class DicMsgData
{
    public int id;
    public string msg;
}

public class DicMsg
{
    /// <summary>
    /// ToDictionary throws on a repeated id, so each message id must be unique.
    /// </summary>
    public static Dictionary<int, DicMsgData> dicData = DicTable<DicMsgData>.Load("DicMsg").ToDictionary(r => r.id);

    public static string ToMsg(int _id)
    {
        // A missing id throws; NetCode asks for 20257 and 20258.
        return dicData[_id].msg;
    }
}

public class InfoByRating
{
    public int rating;
    public InfoSkillSet[] skillOrders;
}

public class DicHeroData
{
    public int id;
    public int unit_class;
    public List<InfoByRating> ratings;
    public Dictionary<int, InfoByRating> dicInfoByRating;
}

public class DicHero
{
    public static Dictionary<int, DicHeroData> dicData = Load();

    private static Dictionary<int, DicHeroData> Load()
    {
        var rows = DicTable<DicHeroData>.Load("DicHero");
        foreach (var row in rows)
        {
            // Indexes the ratings once at load; a rating repeated within one hero throws.
            row.dicInfoByRating = row.ratings.ToDictionary(r => r.rating);
        }
        return rows.ToDictionary(r => r.id);
    }

    public static InfoSkillSet[] GetSkillOrder(int _heroId, int _rating)
    {
        // Both lookups throw on a missing key, so an unheld hero's rating of 0 needs a rating-0
        // row.
        return dicData[_heroId].dicInfoByRating[_rating].skillOrders;
    }

    /// <summary>A hero unit's code is its hero id.</summary>
    public static int GetUnitClass(int _unitCode)
    {
        return dicData[_unitCode].unit_class;
    }
}

public class DicRelicData
{
    public int id;
    public string icon_name;
}

public class DicRelic
{
    public static Dictionary<int, DicRelicData> dicData = DicTable<DicRelicData>.Load("DicRelic").ToDictionary(r => r.id);
}

public class DicStageData
{
    public int stage;
}

public class DicStage
{
    public static readonly int MAX_STAGE = DicTable<DicStageData>.Load("DicStage").Max(r => r.stage);
}

public class DicBossData
{
    public int index;
    public int stage;
    public int boss_id;
}

public class DicBoss
{
    public static Dictionary<int, DicBossData> dicData = DicTable<DicBossData>.Load("DicBoss").ToDictionary(r => r.index);
    /// <summary>
    /// BossManager caps its index at this value, so dicData[index] finds a row only if the indexes
    /// have no gaps.
    /// </summary>
    public static readonly int MAX_STAGE_INDEX = dicData.Keys.Max();
}

/// <summary>The rebirth story of each index plays at its stage.</summary>
public class DicRebirthScenarioData
{
    public int index;
    public int stage;
}

public class DicRebirthScenario
{
    public static Dictionary<int, DicRebirthScenarioData> dicData = DicTable<DicRebirthScenarioData>.Load("DicRebirthScenario").ToDictionary(r => r.index);
    /// <summary>
    /// The highest story index; an empty table throws when the class initializes.
    /// </summary>
    public static readonly int MAX_INDEX = dicData.Keys.Max();
}

public class DicSkillOrderData
{
    public int id;
    public int skill_id;
    public int extra2;
}

public class DicSkillOrder
{
    public static Dictionary<int, DicSkillOrderData> dicData = DicTable<DicSkillOrderData>.Load("DicSkillOrder").ToDictionary(r => r.id);
}
