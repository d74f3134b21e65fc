/*
 * Shows a star count either as a row of star sprites or, above seven, as a number. The constructor
 * collects every UISprite under the grid object and the first label under the number object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStarGrid {
    private UILabel starNumLabel;
    private GameObject starNumGo;
    private GameObject starGridGo;
    private List<UISprite> starList = new List<UISprite>();
    public UIStarGrid(GameObject starGrid,GameObject starNum)
    {
        starNumGo = starNum;
        starGridGo = starGrid;
        starNumLabel = starNumGo.transform.GetComponentInChildren<UILabel>();
        // Passing true includes inactive sprites, which CloseAllStar leaves hidden.
        starList = new List<UISprite>(starGrid.transform.GetComponentsInChildren<UISprite>(true));
    }

    public void SetStarCount(int count,int totalStar=7)
    {
        // The switch depends on count, not totalStar: count 9 shows the label 9, while count 3
        // with totalStar 5 shows five sprites, three of them lit.
        if(count >7)
        {
            starGridGo.SetActive(false);
            starNumGo.SetActive(true);
            starNumLabel.text = count.ToString();
        }
        else
        {
            starGridGo.SetActive(true);
            starNumGo.SetActive(false);
            OpenStar(count,totalStar);
        }
    }

    void OpenStar(int count, int totalStar = 7)
    {
        // All sprites go back to unlit and hidden before the first totalStar are shown, so stars
        // lit by an earlier call don't linger.
        CloseAllStar();
        for (int i = 0; i < totalStar; i++)
        {
            starList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < count; i++)
        {
            starList[i].spriteName = "z-xing2";

        }
    }

    void CloseAllStar()
    {
        foreach (UISprite item in starList)
        {
            item.spriteName = "z-xing1";
            item.gameObject.SetActive(false);
        }

    }

}
