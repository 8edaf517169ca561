/// <summary>
/// Starts the gacha equip effect by calling initObject and then ActionGachaBg with true.
/// </summary>
public class EffectGachaEquip_Tk2d : EffectGachaBase
{
    void Start()
    {
        initObject();
        StartCoroutine(ActionGachaBg(objUIRemove, true));
    }
}
