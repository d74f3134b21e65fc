/*
 * Shakes the camera's transform in a short burst. Awake and OnShakeEnable lay out m_nShakePosints
 * offsets evenly on a circle of radius m_fPara. Once enabled, Update waits m_fPreTime seconds and
 * then translates the transform by the next offset in turn. When the hold time passes, it restores
 * the local position saved at enable time. CameraMgr adds this component and calls OnShakeEnable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this is used to control the camrea shake fx
/// </summary>
public class CameraShakeFx : MonoBehaviour
{
    #region data member
    // 震动强度
    public float m_fParaValue = 1f;

    // 震动开始延时
    public float m_fPreTime = 0.25f;

    // 震动过程保持时间
    public float m_fHoldTime = 0.2f;

    //初始震动半径
    public float m_fPara = 0.25f;

    //震动点的个数
    public int m_nShakePosints = 8;


    //每次震动结束步骤的时间
    public float m_fStepHoldTime = 0.05f;  

    private float m_fStartTime;
    private float _fCurrPara;
    private float m_fStepStartTime;
    private Vector2 m_vCurrLocation = new Vector2(0f, 0f);
    private Transform m_vStartLocation;

    private int m_nCurrIndex;

    private List<CameraShakePoint> m_containList = new List<CameraShakePoint>();
    private Vector3 _baseLastVec;
    private float _fCurrTme;
    private bool _bPlaying;

    public bool m_bEnable;

    #endregion data member

    private void Awake()
    {
        _baseLastVec = transform.localPosition;

        //计算震动中所有点的位置
        for (int i = 0; i < m_nShakePosints; i++)
        {
            CameraShakePoint pPoint = new CameraShakePoint();
            // The angle runs clockwise in steps of 360/m_nShakePosints degrees. With 8 points and
            // radius 0.25, point 1 sits at -45°, about (0.177, -0.177).
            pPoint.m_fx = m_fPara * Mathf.Cos(-i * 360f / m_nShakePosints * Mathf.PI / 180);
            pPoint.m_fy = m_fPara * Mathf.Sin(-i * 360f / m_nShakePosints * Mathf.PI / 180);
            m_containList.Add(pPoint);
        }
    }

    public void OnShakeEnable()
    {
        m_bEnable = true;
        // The resting position is saved here so that the end of the shake can put the transform
        // back.
        _baseLastVec = transform.localPosition;

        _fCurrTme = 0;
        m_fStartTime = 0f;
        _fCurrPara = m_fPara;
        _bPlaying = false;
        m_fStepStartTime = 0f;
        m_nCurrIndex = 0;

        // The points are rebuilt so that changes to radius or point count made since Awake apply.
        m_containList.Clear();
        for (int i = 0; i < m_nShakePosints; i++)
        {
            CameraShakePoint pPoint = new CameraShakePoint();
            pPoint.m_fx = m_fPara * Mathf.Cos(-i * 360f / m_nShakePosints * Mathf.PI / 180);
            pPoint.m_fy = m_fPara * Mathf.Sin(-i * 360f / m_nShakePosints * Mathf.PI / 180);
            m_containList.Add(pPoint);
        }
    }

	// Update is called once per frame
	void Update ()
	{
        if (!m_bEnable)
            return;
        //震动效果
        if (_bPlaying)
        {
            // Hold time advances a fixed 0.033 per frame rather than by deltaTime. With
            // m_fHoldTime at 0.2, the shake ends on the seventh playing frame, because six steps
            // reach only 0.198.
            m_fStartTime += 0.033f;
            //每次震动的时间已到
            if (m_fStartTime > m_fHoldTime)
            {
                transform.localPosition = _baseLastVec;
                m_bEnable = false;
            }
            else
            {
                //每次震动的
                m_fStepStartTime += Time.deltaTime;

                // Whenever m_fStepHoldTime of frame time has built up, that frame recomputes the
                // points from _fCurrPara instead of moving. Other frames step to the next point.
                if (m_fStepStartTime > m_fStepHoldTime)
                {
                    m_fStepStartTime = 0f;

                    for (int i = 0; i < m_nShakePosints; i++)
                    {
                        CameraShakePoint pPoint = m_containList[i];
                        pPoint.m_fx = _fCurrPara * Mathf.Cos(-i * 360f / m_nShakePosints * Mathf.PI / 180);  
                        pPoint.m_fy = _fCurrPara * Mathf.Sin(-i * 360f / m_nShakePosints * Mathf.PI / 180);
                    }
                }
                else
                {
                    // The index wraps from the last point back to 0.
                    if (m_nCurrIndex < m_containList.Count - 1)
                    {
                        m_nCurrIndex++;
                    }
                    else
                    {
                        m_nCurrIndex = 0;
                    }

                    //将屏幕的位置移到震动的点上
                    if (m_containList.Count > 0)
                    {
                        CameraShakePoint pPoint = m_containList[m_nCurrIndex];
                        // The offsets add up from frame to frame until the restore puts the saved
                        // position back.
                        transform.Translate(pPoint.m_fx, 0f, 0f);
                        transform.Translate(0f, pPoint.m_fy, 0f);
                    }
                }
            }
        }
        else //震动延时
        {
            _fCurrTme += Time.deltaTime;
            // The pre-delay is measured in real frame time.
            if (_fCurrTme > m_fPreTime)
            {
                _bPlaying = true;
            }
        }
	}

}

/// <summary>
/// Holds one shake offset in x and y from the resting position.
/// </summary>
public class CameraShakePoint
{
    //震动点到标准位置的距离
    public float m_fx;
    public float m_fy;
}
