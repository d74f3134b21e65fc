/*
 * One label/value row of a detail list built from a PcBaseVo; rows of type 2 can show a level
 * badge with a row of star items instead of a plain value. The badge pieces are wired in OnConfig
 * only for the object named "item (1)", and their start positions are saved there so that SetData
 * offsets them from fixed origins on every refresh.
 */
using System;
using LitJson;
using UnityEngine;

public class PcDetailDataListItem : UIBaseItem
{
    protected UILabel label;
    protected UILabel valueLb;

    protected UISprite levelIcon;
    protected UILabel levelNameLb;
    protected UILabel levelLb;
    protected UIGridItemList<UIBaseItem> itemList;
    protected Vector3 itemListPos;
    protected Vector3 levelIconPos;

    public PcDetailDataListItem() : base()
    {
    }

    public PcDetailDataListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        // Only this object gets the level name, number label and star list; other rows keep at
        // most a hidden levelIcon sprite.
        if (gameObject.name == "item (1)")
        {
            levelIcon = GetChild("levelIcon").GetComponent<UISprite>();
            levelNameLb = GetChild("levelIcon/Label").GetComponent<UILabel>();
            levelLb = GetChild("levelIcon/levelLb").GetComponent<UILabel>();
            itemList = new UIGridItemList<UIBaseItem>(GetChild("levelIcon/itemList"));
            // Saved once so later offsets are added to the original positions instead of piling up
            // across calls.
            levelIconPos = levelIcon.gameObject.transform.localPosition;
            itemListPos = itemList.gameObject.transform.localPosition;
            levelIcon.gameObject.SetActive(false);
        }
        else
        {
            var iconTrans = gameObject.transform.Find("levelIcon");
            if (iconTrans != null)
            {
                iconTrans.gameObject.SetActive(false);
                levelIcon = iconTrans.GetComponent<UISprite>();
            }
        }
        label = GetChild("Label").GetComponent<UILabel>();
        valueLb = GetChild("valueLb").GetComponent<UILabel>();
        label.text = String.Empty;
        valueLb.text = String.Empty;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is PcBaseVo)
        {
            PcBaseVo vo = (PcBaseVo)data;
            label.text = vo.name;

            // Without a levelIcon, a type 2 row falls back to showing the raw value text.
            if (vo.type == 2)
            {
                if (levelIcon != null)
                {
                    valueLb.text = String.Empty;
                    levelIcon.gameObject.SetActive(true);
                    LevelConfig levelCfg;
                    UInt32 level;
                    UInt32 stars;
                    MathUtil.GetLevel(UInt32.Parse(vo.value), out level, out stars, out levelCfg);
                    levelIcon.spriteName = levelCfg.Icon;
                    levelNameLb.text = levelCfg.Name;
                    int count = (int)levelCfg.Stars;
                    // More than seven stars collapse to one star plus a number, e.g. stars 12 at
                    // fontSize 24 gives the text "12" and an x offset of round(2 * 24 * 0.65) =
                    // 31.
                    if (count > 7)
                    {
                        count = 1;
                        levelLb.text = stars.ToString();
                        Vector3 pos = Vector3.zero;
                        pos.x = Mathf.Round(levelLb.text.Length * levelLb.fontSize * 0.65f);
                        itemList.gameObject.transform.localPosition = itemListPos + pos;
                        levelIcon.gameObject.transform.localPosition = levelIconPos + new Vector3(100, 0, 0);
                    }
                    else
                    {
                        levelLb.text = string.Empty;
                        itemList.gameObject.transform.localPosition = itemListPos;
                        Vector3 pos = Vector3.zero;
                        // Hidden star slots shift the badge right, e.g. 5 slots with 3 shown and
                        // cellWidth 40 move it by 80.
                        pos.x = (itemList.Count - count) * itemList.uiGrid.cellWidth;
                        levelIcon.gameObject.transform.localPosition = levelIconPos + pos;
                    }
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        UIBaseItem item = itemList.GetItemAt(i);
                        // Slots past count are hidden; among the shown ones, the star icon is lit
                        // only for indices below stars.
                        item.SetActive(i < count);
                        if (item.isActived)
                        {
                            GameObject starGO = item.GetChild("icon");
                            starGO.SetActive(i < stars);
                        }
                    }
                }
                else
                {
                    valueLb.text = vo.value;
                }
            }
            else
            {
                valueLb.text = vo.value;
                if (levelIcon != null)
                {
                    levelIcon.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Data that is not a PcBaseVo, including null, hides the whole row.
            SetActive(false);
        }
    }
}
