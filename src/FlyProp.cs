/*
 * A prop that flies in a straight line from one grid cell to another. Both ends are raised by
 * CommonValue.FixedNpcOffset. Each Update moves it by elapsed real time times speed, divided by
 * the path length, until it reaches the target. For example, a 2-unit path at speed 5 takes 0.4
 * seconds.
 */
using UnityEngine;

public class FlyProp : Prop
{
    private Vector3 flyToPosition;

    private float startTime;
    private float journeyLength;

    public float speed = GameConfig.FlyPropSpeed;

    public FlyProp(UnitType type) : base(type) { }

    public FlyPropDataModel FlyPropDataModel
    {
        get { return DataModel as FlyPropDataModel; }
    }

    protected override void InitBase()
    {
        m_bornPosition = SceneInterface.Instance.CellPosToVector3(FlyPropDataModel.FromCellX, FlyPropDataModel.FromCellZ) + new Vector3(0, CommonValue.FixedNpcOffset, 0);
        flyToPosition = SceneInterface.Instance.CellPosToVector3(FlyPropDataModel.CellX, FlyPropDataModel.CellZ) + new Vector3(0, CommonValue.FixedNpcOffset, 0);

        startTime = Time.realtimeSinceStartup;
        journeyLength = Vector3.Distance(m_bornPosition, flyToPosition);

        // Paths shorter than 0.5 skip the flight, which also keeps the division below away from
        // very small lengths.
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
            float distCovered = (Time.realtimeSinceStartup - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            // Lerp clamps its factor at 1, so the prop stops exactly on the target, and the check
            // below can end the flight.
            position = Vector3.Lerp(m_bornPosition, flyToPosition, fracJourney);

            if (MathUtil.Equal(position, flyToPosition))
            {
                FlyPropDataModel.IsFlying = false;
            }
        }
    }
}
