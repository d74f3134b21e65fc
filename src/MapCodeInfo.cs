/*
 * Holds a 2-D grid of integer cell codes, sized by SetSize and filled by SetRect, and converts
 * between world positions and cells using zeroPos and the scale from SetSplit. SetSplit and
 * SetStartPos must be applied before the conversions give the intended cells. Straight-line probes
 * walk cell by cell and stop at the first cell IsMoveable rejects, so a subclass changes what
 * blocks movement by overriding IsMoveable. Static helpers turn angles into unit vectors and into
 * one of MaxDir direction sectors.
 */
using UnityEngine;

public class MapCodeInfo
{
    protected int _width;
    protected int _height;
    protected int[,] codeData;
    protected int defaultCode;
    protected float scaleTileToReal = 1;
    protected float scaleRealToTile = 1;
    
    //X,Z回退个网格粗略判断是否可移动
    protected int iAround = 4;

    public Vector3 zeroPos = new Vector3();
    public static int MaxDir = 8;

    //固定最小值
    static float MINF = 0.0001f;

    //设置细分程度
    public void SetSplit(int count)
    {
        // A count of 0 or below leaves both scales unchanged. A count of 5 makes one world unit
        // five cells and one cell 0.2 units.
        if (count > 0) {
            scaleRealToTile = count;
            scaleTileToReal = 1 / scaleRealToTile;
        }
    }
    
    //矩阵旋转
    public int[,] TurnMatrix(int[,] matrix, int angleIndex)
    {
        int rowCount = matrix.GetLength(0);
        int colCount = matrix.GetLength(1);
        int[,] newMatrix;
        // Even angle indexes keep the row and column counts, and odd ones (90 and 270 degrees)
        // swap them. Index 0 copies the matrix as it is.
        if ((angleIndex & 1) == 0) {
            newMatrix = new int[rowCount, colCount];
        } else {
            newMatrix = new int[colCount, rowCount];
        }

        for (int i = 0; i < rowCount; i++) {
            for (int j = 0; j < colCount; j++) {
                int x = i;
                int z = j;

                // For a 2x3 matrix at index 1, cell (0,0) lands at (0,1) of the new 3x2 array.
                if (angleIndex == 1) {
                    //90
                    x = j;
                    z = rowCount - i - 1;
                }
                else if (angleIndex == 2) {
                    //180
                    x = rowCount - i - 1;
                    z = colCount - j - 1;
                }
                else if (angleIndex == 3) {
                    //270
                    x = colCount - j - 1;
                    z = i;
                }

                newMatrix[x, z] = matrix[i, j];
            }
        }

        return newMatrix;
    }

    public int width {
        get { return _width; }
    }

    public int height {
        get { return _height; }
    }

    public float realWidth {
        get { return _width * scaleTileToReal; }
    }

    public float realHeight {
        get { return _height * scaleTileToReal; }
    }

    public void SetSize(int iwidth, int iheight)
    {
        // Sizes below 1 are ignored and leave the grid as it was.
        if (iwidth < 1 || iheight < 1) {
            return;
        }
        _width = iwidth;
        _height = iheight;

        Reset();
    }

    public void SetStartPos(float x, float y, float z)
    {
        zeroPos.x = x;
        zeroPos.y = y;
        zeroPos.z = z;
    }

    public bool IsInside(int x, int y)
    {
        if (x < 0) {
            return false;
        }
        if (y < 0) {
            return false;
        }
        if (x >= _width) {
            return false;
        }
        if (y >= _height) {
            return false;
        }
        return true;
    }

    protected void ResetData()
    {
        if (codeData == null || codeData.Length != _width * _height) {
            codeData = new int[_width, _height];
        }
    }

    public void Reset()
    {
        ResetData();
        // Fills every cell with defaultCode.
        SetRect(0, 0, _width, _height, defaultCode);
    }

    public bool SetRect(int x, int y, int value)
    {
        return SetRect(x, y, 1, 1, value);
    }

    public bool SetRect(int x, int y, int w, int h, int value)
    {
        // A rectangle that reaches past any edge is rejected whole and nothing is written. A w or
        // h of 0 writes nothing but still returns true.
        if (x < 0 || (x + w) > _width)
            return false;
        if (y < 0 || (y + h) > _height)
            return false;
        for (int i = x; i < (x + w); i++) {
            for (int j = y; j < (y + h); j++) {
                codeData[i, j] = value;
            }
        }
        return true;
    }

    public bool IsMapCode(int x, int y, int value)
    {
        return IsInside(x, y) && codeData[x, y] == value;
    }

    public virtual bool IsMoveable(int x, int y)
    {
        // In the base rule only code 0 is passable, and cells outside the grid never are.
        return IsInside(x, y) && codeData[x, y] == 0;
    }

    //二级角色寻路
    public Vector3 FindPath(Vector3 pos, Vector3 stepPos)
    {
        return FindPath(pos, stepPos, 100);
    }

    //特殊判断(允许重写)
    protected virtual bool SpecialCheck(int x, int y, Vector3 stepPos)
    {
        // Steps back one stepPos from the cell and floors the result, then checks the diagonal
        // move from that cell to (x,y).
        float curx = x - stepPos.x;
        float curz = y - stepPos.z;
        int tox = Mathf.FloorToInt(curx);
        int toz = Mathf.FloorToInt(curz);
        return CanMoveDiagonal(tox, toz, x, y);
    }

    public Vector3 FindPath(Vector3 pos, Vector3 stepPos, int max)
    {
        Vector3 retpos = pos;
        //只支持老坐标做基准的矩形寻路规则
        int maxSqr = max * max;

        // Step i samples the cell at pos + i*stepPos and the cell one step further. Both must be
        // moveable and at least one corner of the move between them must be free, or the walk
        // ends. Steps also stop once i*stepPos is longer than max.
        for (int i = 1; i <= max; i++) {
            float tx = stepPos.x * i;
            float tz = stepPos.z * i;
            if (tx * tx + tz * tz > maxSqr) {
                break;
            }

            int x = Mathf.FloorToInt(pos.x + tx);
            int z = Mathf.FloorToInt(pos.z + tz);

            int nx = Mathf.FloorToInt(pos.x + tx + stepPos.x);
            int nz = Mathf.FloorToInt(pos.z + tz + stepPos.z);

            if (IsMoveable(x, z) && IsMoveable(nx, nz) && CanMoveDiagonal(x, z, nx, nz)) {
                // Returns floored cell coordinates with y set to 0. From (2.5,0,3.5) with step
                // (1,0,0), a passing first step gives (3,0,3). If the first step fails, pos is
                // returned unchanged.
                retpos.x = x;
                retpos.y = 0;
                retpos.z = z;
            } else {
                break;
            }
        }
        return retpos;
    }

    public Vector3 CheckPath(Vector3 from, Vector3 to)
    {
        Vector3 del = to - from;
        int dx = Mathf.FloorToInt(del.x);
        int dz = Mathf.FloorToInt(del.z);
        if (dx < 0) {
            dx = -dx;
        }
        if (dz < 0) {
            dz = -dz;
        }
        int maxSide = dx > dz ? dx : dz;
        // When maxSide is 0, to is returned untouched.
        if (maxSide < 1) {
            return to;
        }

        to.x = from.x;
        to.z = from.z;
        // From (0,0,0) to (3,0,1.5), maxSide is 3 and the samples floor to (1,0), (2,1) and (3,1).
        // The last passable sample is kept, and the y of to is left as given.
        for (int i = 1; i <= maxSide; i++) {
            float ratez = (float)from.x + del.x * i / maxSide;
            float rateZ = (float)from.z + del.z * i / maxSide;
            int newx = Mathf.FloorToInt(ratez);
            int newz = Mathf.FloorToInt(rateZ);
            if (IsMoveable(newx, newz)) {
                to.x = newx;
                to.z = newz;
            } else {
                break;
            }
        }
        return to;
    }

    public bool CanMoveAround(int x, int y, int limit = 1)
    {
        // Checks (x,y) twice when i is 0, then (x+1,y) and (x,y+1) when i is 1, tolerating up to
        // limit blocked checks. With limit 1, a blocked (x,y) alone already fails, while one
        // blocked neighbour still passes.
        int iloop = 2;
        int iNumber = 0;
        for (int i = 0; i < iloop; i++) {
            if (!IsMoveable(x + i, y)) {
                if (iNumber < limit) {
                    iNumber += 1;
                } else {
                    return false;
                }
            }
            if (!IsMoveable(x, y + i)) {
                if (iNumber < limit) {
                    iNumber += 1;
                } else {
                    return false;
                }
            }
        }
        return true;
    }

    public bool CanMoveDiagonal(int x, int y, int tox, int toy)
    {
        //直接走。或者某个为直线的话
        if (x == tox || y == toy) {
            return true;
        }

        // A diagonal move passes when at least one of the two corner cells it cuts is moveable.
        return IsMoveable(x, toy) || IsMoveable(tox, y);
    }

    //按照规则角度直线寻路
    public Vector3 FindAngle(Vector3 from, float angle, int len)
    {
        // len acts as both the step count and the distance cap, so a unit step reaches at most len
        // cells.
        Vector3 step = ToVector3D(angle);
        Vector3 realStep = FindPath(from, step, len);
        // FindPath returns y as 0, so y is replaced with the map's base height.
        realStep.y = zeroPos.y;
        return realStep;
    }

    //转换为逻辑坐标
    public Vector3 ToLogicPos(Vector3 pos)
    {
        Vector3 vlogic = Vector3.zero;
        vlogic.x = pos.x - zeroPos.x;
        // z is measured from zeroPos toward smaller world z, so the grid z axis runs opposite to
        // world z.
        vlogic.z = zeroPos.z - pos.z;
        vlogic *= scaleRealToTile;
        vlogic.x = Mathf.Floor(vlogic.x);
        vlogic.y = 0;
        // Negative z is rounded rather than floored, so -0.4 maps to 0 and -0.6 to -1, while 2.7
        // floors to 2.
        vlogic.z = vlogic.z < 0 ? Mathf.Round(vlogic.z) : Mathf.Floor(vlogic.z);
        return vlogic;
    }

    //转换为现实坐标逻辑
    public Vector3 ToRealPos(Vector3 pos)
    {
        // Inverse of ToLogicPos without flooring. Tile (4,0,2) at split 5 with zeroPos (10,1,20)
        // gives (10.8,1,19.6).
        Vector3 realpos = pos * scaleTileToReal;
        realpos.x = realpos.x + zeroPos.x;
        realpos.z = zeroPos.z - realpos.z;
        realpos.y = zeroPos.y;
        return realpos;
    }

    //根据角度，获得区间
    public static float EachAngle {
        // 45 degrees when MaxDir is 8.
        get { return 360f / MaxDir; }
    }

    //角度向量二维化
    public static Vector3 ToVector3D(float angle)
    {
        Vector3 result = Vector3.zero;
        float radian = angle * Mathf.PI / 180;
        float _cos = Mathf.Cos(radian);
        float _sin = Mathf.Sin(radian);
        // Near-zero parts are cleared so that, for example, 90 degrees gives exactly (0,0,1).
        if (_sin < MINF && _sin > -MINF)
        {
            _sin = 0;
        }
        if (_cos < MINF && _cos > -MINF)
        {
            _cos = 0;
        }
        result.x = _cos;
        result.z = _sin;
        result.Normalize();
        return result;
    }

    //规则化成360度坐标系内
    public static float Format360(float angle)
    {
        // -30 becomes 330, and 720 becomes 0.
        while (angle < 0) {
            angle += 360;
        }
        while (angle >= 360) {
            angle -= 360;
        }
        return angle;
    }

    public static int ToDirId(float angle)
    {
        float eachAngle = MaxDir / 360f;
        float deleAngle = 180f / MaxDir;
        // Shifts the angle by half a sector so each direction is centred on its own angle. With
        // MaxDir 8, 30 degrees becomes 52.5 and maps to sector 1, while 350 wraps to 12.5 and maps
        // to sector 0.
        int index = Mathf.FloorToInt(Format360(angle + deleAngle) * eachAngle);
        return index;
    }

    public static float DirToAngle(int dir)
    {
        float angle = dir * 360f / MaxDir;
        return Format360(angle);
    }

    public static float ToAngle(float x, float y)
    {
        // Atan2 takes y first. The vector (0,-1) gives -90, which is normalized to 270.
        float angle = Mathf.Atan2(y, x) * 180 / Mathf.PI;
        angle = Format360(angle);
        return angle;
    }
}
