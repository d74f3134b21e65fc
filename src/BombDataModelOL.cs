/*
 * Describes one bomb. The constructor records the owner, cell, radius and stealth flag. It pads
 * the fuse by 0.01, stamps an absolute burst time from real time, and caches the blast cells with
 * the bomb's own cell appended last.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombDataModelOL
{
	public BombDataModelOL(long playerID, int x, int z, int radius, float time, bool isStealth)
	{
		PlayerID = playerID;
		CellX = x;
		CellZ = z;
		Radius = radius;
		IsStealth = isStealth;
		LeftTime = time+0.01f;
		ModelName = "newBomb";
        // burstTime is absolute in realtimeSinceStartup. For example, 2.0 given at real time 50
        // gives 52.01.
        burstTime = Time.realtimeSinceStartup + LeftTime;
        Singleton<SceneInterfaceOL>.Instance.GetBombRange(radius, x, z,ref bombRangeCache);
		// The cast to byte truncates, so x and z must lie in 0–255 to keep the centre cell
		// correct.
		bombRangeCache.Add(new GridCell((byte)x, (byte)z));
	}
	public long PlayerID { get; private set; }
	public int CellX { get; set; }
	public int CellZ { get; set; }
	public int Radius { get; private set; }
	public float LeftTime { get; set; }
	public string ModelName { get; set; }
	public bool IsStealth { get; private set; }
	public bool IsNavMeshObstacle { get; set; }
	public bool IsFlying { get; set; }
    public List<GridCell> BombRangeCache { get { return bombRangeCache; } private set { bombRangeCache = value; } }

    List<GridCell> bombRangeCache;
    public BombFxConfig fxInfo;
    public int skinId;
    public float burstTime;
}
