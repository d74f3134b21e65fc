/*
 * Base for joystick widgets that records the local positions of registered objects when
 * configured. It places them either at those positions or mirrored across the x axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoystickSubItem : UIBaseItem
{
    protected List<GameObject> objList;
    protected List<Vector3> posList;

    public JoystickSubItem(GameObject go)
        : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        objList = new List<GameObject>();
        posList = new List<Vector3>();
        AddLeftRigthItem(gameObject);
    }

    /// <summary>
    /// Positions are captured once, so later mirroring always starts from the configured layout and
    /// repeated calls do not accumulate.
    /// </summary>
    public void AddLeftRigthItem(GameObject go)
    {
        Vector3 pos = go.transform.localPosition;
        objList.Add(go);
        posList.Add(pos);
    }

    public virtual void SetLeftSide(bool value)
    {
        if (objList != null)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                Vector3 pos = posList[i] - Vector3.zero;
                // Example: a recorded x of 300 stays 300 for the left side and becomes -300
                // otherwise; y and z are unchanged.
                if (!value)
                {
                    pos.x = -pos.x;
                }
                objList[i].transform.localPosition = pos;
            }
        }
    }
}
