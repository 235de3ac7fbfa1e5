/*
 * Deducts a currency amount and reports the result in a PResult; only jewels can be spent, and any
 * other type fails with UNKNOWN.
 */
using UnityEngine;

public class JavisSpend
{
    public static PResult SpendMoney(ItemType _type, int _value)
    {
        PResult rslt = new PResult();

        switch (_type)
        {
            case ItemType.Jem:

                // With 50 jewels, spending 80 fails and deducts nothing; spending 50 passes, since
                // 50 is not less than 50.
                if ((int)DataManager.ins.jewel < _value)
                {
                    rslt.SetFail(PResultCode.JEM_LACK, DicMsg.ToMsg(20171));
                }
                else
                {
                    DataManager.ins.MinusJewel(_value);
                    rslt.SetSuccess();
                }
                break;

            default:

                rslt.SetFail(PResultCode.UNKNOWN, DicMsg.ToMsg(20142));
                break;
        }

        return rslt;
    }
}
