/*
 * Makes the main camera follow one transform. SetFollower stores the target and LoadCfg copies
 * view settings from the camera's CameraCfg. Update then moves the camera toward the target plus
 * an offset, or pins it at a fixed position. Update also adds a CameraShakeFx once, and
 * OnHeroCameraShake triggers it.
 */
using UnityEngine;

public class CameraMgr : Singleton<CameraMgr>
{
    public Vector3 RelativePos;
    public Vector3 RelativeRot;
    public float FOV;
    public bool MovingEnable;
    public Vector3 FixedPos;
    private bool _blFollowing;
    private Transform _follower;
    private Transform mCameraTF;
    public CameraShakeFx m_heroShakeFx;
    private static Camera mCamera;

    public static Camera main
    {
        get
        {
            // Camera.main is looked up again when the cache is unset or its camera has been
            // destroyed.
            if (mCamera == null)
            {
                mCamera = Camera.main;
            }

            return mCamera;
        }
    }

    public void SetFollower(Transform fighter)
    {
        _follower = fighter;
        _blFollowing = true;
        // LoadCfg must run before Update, because Update reads mCameraTF, which LoadCfg sets.
        LoadCfg();
        Update();
    }

    public void LoadCfg()
    {
        mCameraTF = main.transform;
        CameraCfg ccfg = mCameraTF.GetComponent<CameraCfg>();
        if (ccfg == null)
        {
            // When the camera has no config, one is added with its default field values.
            ccfg = mCameraTF.gameObject.AddComponent<CameraCfg>();
            ccfg.MovingEnable = true;
        }
        RelativePos = ccfg.RelativePos;
        RelativeRot = ccfg.RelativeRot;
        FOV = ccfg.FOV;
        MovingEnable = ccfg.MovingEnable;
        FixedPos = ccfg.FixedPos;
        mCameraTF.localEulerAngles = RelativeRot;
        main.fieldOfView = FOV;

    }

    public void StopOrContinueFollow(bool value)
    {
        _blFollowing = value;
    }

	public void Update()
	{
		if (!_blFollowing || _follower == null)
            return;
        if (m_heroShakeFx == null)
        {
            m_heroShakeFx = mCameraTF.gameObject.AddComponent<CameraShakeFx>();
        }
        if (MovingEnable)
        {
            Vector3 targetPos = RelativePos + _follower.position;
            // The camera moves halfway to the target on each call, so a gap of 8 units becomes 4
            // and then 2.
            mCameraTF.position = Vector3.Lerp(mCameraTF.position, targetPos, 0.5f);
        }
        else
        {
            mCameraTF.position = FixedPos;
        }
    }

    public void OnHeroCameraShake()
    {
        // This does nothing until the first following Update has added the shake component.
        if (m_heroShakeFx != null)
            m_heroShakeFx.OnShakeEnable();
    }

    public void Clear()
    {
        _follower = null;
        _blFollowing = false;
    }
}
