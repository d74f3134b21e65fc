/*
 * Holds per-camera view settings, which CameraMgr.LoadCfg copies into its own fields. Two static
 * presets switch the main camera between perspective and orthographic projection.
 */
using UnityEngine;

public class CameraCfg : MonoBehaviour
{
    public Vector3 RelativePos = new Vector3(0, 11, -6);
    public Vector3 RelativeRot = new Vector3(60, 0, 0);
    public float FOV = 35;
    public bool MovingEnable = true;
    public Vector3 FixedPos = new Vector3(15, 16, 4);

	public static void GoPerspective()
	{
        Camera cr = Camera.main.GetComponent<Camera>();
        // Needs a CameraCfg on the main camera. The edited fields take effect only when LoadCfg
        // copies them again.
        CameraCfg cfg = cr.GetComponent<CameraCfg>();
		cr.orthographic = false;
		cr.nearClipPlane = 0.01f;
		cr.farClipPlane = 20;
		cfg.FOV = 35;
		cfg.RelativeRot = new Vector3(65, 0, 0);
		cfg.FixedPos = new Vector3(15, 15, 4);
		cfg.MovingEnable = false;
    }
	
	public static void  GoOrthographic()
	{
        Camera cr = Camera.main.GetComponent<Camera>();
        CameraCfg cfg = cr.GetComponent<CameraCfg>();
		cr.orthographic  = true;
		cr.orthographicSize  = 5;
		cr.nearClipPlane = 0.01f;
		cr.farClipPlane = 20;
		cfg.RelativeRot = new Vector3(65, 0, 0);
		cfg.FixedPos = new Vector3(15, 16, 4);
		cfg.MovingEnable = false;
	}

}
