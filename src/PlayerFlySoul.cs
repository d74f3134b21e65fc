/*
 * Flies the kill effect from a dead player toward the killer along a chain of raised waypoints.
 * Init must run after the start and target positions are set. Update then steers toward one
 * waypoint at a time and hands the object back to the pool after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFlySoul : MonoBehaviour
{
	public UnitBase m_tarFighter = null;
	public Vector3 m_kTarPos = Vector3.zero;
	public Vector3 m_kStartPos = Vector3.zero;
	public float m_fAngle = 15;
	public float m_fMoveSpeed = 4.5f;
    public int m_nStep = 2;
    public float m_fMaxXYLength = 1;
    
    private List<Vector3> _lstStepTarPos = new List<Vector3>();
    private Vector3 _kStepTargetPos = Vector3.zero;
    private int _nCurStep = 0;

    void Awake()
    {
    }

    public void Init()
    {
        // Splits the straight path into m_nStep equal parts. Each part start is raised on the up
        // axis by a random 0.8 to 2.8 times m_fMaxXYLength and shifted up to 0.8 times sideways
        // along kDir crossed with up. The target is appended, giving m_nStep + 1 points. With
        // distance 6 and m_nStep 2, the base points lie 0 and 3 units from the start.
        _lstStepTarPos.Clear();
        Vector3 kDir = m_kTarPos - m_kStartPos;
        float fTotalLength = Vector3.Distance(m_kTarPos, m_kStartPos);
        float fStepLength = fTotalLength/m_nStep;
        _nCurStep = 0;
        kDir.Normalize();

        for (int i = 0; i < m_nStep; ++i)
        {
            Vector3 kPos = m_kStartPos + fStepLength*i*kDir;
            Vector3 kV1 = Vector3.Cross(kDir, new Vector3(1, 0, 0));
            Vector3 kV2 = Vector3.Cross(kDir, new Vector3(0, 1, 0));
            float fDistXP = Random.Range(-0.8f, 0.8f);
            float fDistYP = Random.Range(0.8f, 2.8f);
            kV1 = new Vector3(0, 1, 0);
            kPos = kPos + kV1*fDistYP*m_fMaxXYLength + kV2*fDistXP*m_fMaxXYLength;
            _lstStepTarPos.Add(kPos);
        }
        _lstStepTarPos.Add(m_kTarPos);
    }

    void Update()
    {
        UpdateMutiStep();
    }

    void UpdateMutiStep()
    {
        if (_lstStepTarPos.Count < 1)
            return;

        // From step m_nStep - 1 on, the waypoint is replaced by the killer's live position, or by
        // m_kTarPos when there is no killer.
        _kStepTargetPos = _lstStepTarPos[_nCurStep];
        if (m_tarFighter != null)
        {
            if (_nCurStep >= m_nStep - 1)
                _kStepTargetPos = m_tarFighter.position;
        }
        else
        {
            if (_nCurStep >= m_nStep - 1)
                _kStepTargetPos = m_kTarPos;
        }

        float fDist = Vector3.Distance(transform.position, _kStepTargetPos);
        if (fDist < 0.2f)
        {
            if (_nCurStep < _lstStepTarPos.Count - 1)
                ++_nCurStep;
            else
            {
                // ReturnUnitRes deactivates the object, so Update stops until Init sets the steps
                // again.
                Singleton<GameResPool>.Instance.ReturnUnitRes("fx_jisha", gameObject);
            }
        }
        else
        {
            this.transform.LookAt(_kStepTargetPos);
            // A pitch of -m_fAngle degrees, scaled down inside 1 unit of the waypoint, tilts the
            // heading upward. Each frame moves at most 4.5 × 0.033 ≈ 0.15 units and never past the
            // waypoint.
            float fAngle = -m_fAngle*Mathf.Min(1, Vector3.Distance(this.transform.position, _kStepTargetPos));
            this.transform.rotation = this.transform.rotation*Quaternion.Euler(Mathf.Clamp(fAngle, -90f, 90f), 0, 0);
            this.transform.Translate(Vector3.forward*Mathf.Min(m_fMoveSpeed*0.033f, fDist));
        }
    }
}
