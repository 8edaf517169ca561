/*
 * Fills a character panel with name, leader or member icon, level text and progress toward the
 * next level. The progress comes from the character's cumulative experience table, which
 * SYGameInfoManager looks up by character id.
 */
using System.Collections.Generic;


[System.Serializable]
public class CharacterInfoUI
{
    public UISprite spriteLeader;
    public UILabel labelCharaName;
    public UILabel labelCharaLevel;
    public UILabel labelCharaExp;
    public UISlider sliderCharaExp;

    public CharacterInfoUI()
    {
    }

    public void SetCharacterInfo(CharacterUIInfo _charaInfo)
    {
        Dictionary<string, object> ExpTable = SYGameInfoManager.Instance.getInfoByCharacterID("character_exp_table_list", _charaInfo.id);

        Dictionary<string, object> Exp = (Dictionary<string, object>)ExpTable["exp_table"];

        labelCharaName.text = _charaInfo.GetCharaName();

        spriteLeader.spriteName     = "icon_" + (_charaInfo.leader == 1 ? "leader" : "member");
        spriteLeader.MakePixelPerfect();

        labelCharaLevel.text = Define.GetSYServerText(1610, _charaInfo.level.ToString());

        // The table is cumulative, so progress is measured from this level's threshold. For
        // example, "3"=100, "4"=250 and exp 175 give 75/150 = 0.5, which shows as "50%". With no
        // next-level entry the slider is shown full.
        if (Exp.ContainsKey((_charaInfo.level + 1).ToString()))
        {
            int _needEXP = int.Parse(Exp[(_charaInfo.level + 1).ToString()].ToString()) - int.Parse(Exp[_charaInfo.level.ToString()].ToString());
            int _currEXP = (int)_charaInfo.exp - int.Parse(Exp[_charaInfo.level.ToString()].ToString());
            float _percent = (float)_currEXP / (float)_needEXP;

            sliderCharaExp.value = _percent;

            _percent *= 100.0f;

            labelCharaExp.text = _percent.ToString("N0") + "%";
        }
        else
        {
            sliderCharaExp.value = 1.0f;
            labelCharaExp.text = "0" + "%";
        }
    }
}
