/*
 * A prop that slides from its source cell to its target cell, both raised by
 * CommonValue.FixedNpcOffset. It moves at a fixed speed measured in real time, so Time.timeScale
 * does not slow it.
 */
using UnityEngine;

public class FlyPropOL : PropOL
{
    public float speed = GameConfig.FlyPropSpeed;
    public FlyPropOL(UnitType type) : base(type)
    {
    }
    public FlyPropDataModelOL FlyPropDataModel
    {
        get
        {
            return DataModel as FlyPropDataModelOL;
        }
    }

    private Vector3 flyToPosition;
    private float startTime, journeyLength;
    
    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(
            FlyPropDataModel.FromCellX, FlyPropDataModel.FromCellZ) + 
            new Vector3(0, CommonValue.FixedNpcOffset, 0);
        flyToPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(
            FlyPropDataModel.CellX, FlyPropDataModel.CellZ) + 
            new Vector3(0, CommonValue.FixedNpcOffset, 0);
        startTime = Time.realtimeSinceStartup;
        journeyLength = Vector3.Distance(m_bornPosition, flyToPosition);
        // Trips shorter than 0.5 units count as already landed, which also keeps Update from
        // dividing by a near-zero journeyLength.
        if (journeyLength < 0.5f) 
        {
            FlyPropDataModel.IsFlying = false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (FlyPropDataModel.IsFlying)
        {
            // Distance moved equals elapsed time times speed..
            float distCovered = (Time.realtimeSinceStartup - startTime) * speed;

            // Fraction of journey completed equals current distance divided by total distance.
            float fracJourney = distCovered / journeyLength;

            // Set our position as a fraction of the distance between the markers.
            position = Vector3.Lerp(m_bornPosition, flyToPosition, fracJourney);

            // Lerp clamps the fraction at 1, so the prop rests on the target and this check ends
            // the flight; e.g. speed 5 over 10 units arrives after 2 seconds.
            if (MathUtil.Equal(position, flyToPosition))
            {
                FlyPropDataModel.IsFlying = false;
            }
        }
    }

}
