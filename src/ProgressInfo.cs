/// <summary>
/// 加载进度
/// </summary>
public class ProgressInfo {
    // 加载各模块进度
    private int[] stepList;

    private int mIndex;
    // 当前步骤之前的进度总和
    private int currSum;

    private int total;
    private bool mIsChanged;
    public ProgressInfo() {

    }

    /// <summary>
    /// Must be called before UpdateStep or GetProgress; until then stepList is null.
    /// </summary>
    public void SetSteps(params int[] values) {
        stepList = values;
        mIsChanged = true;
    }

    public void UpdateStep(int index, int value) {
        if (index >= 0 && index < stepList.Length) {
            stepList[index] = value;
            mIsChanged = true;
        }
    }

    /// <summary>
    /// Returns the weights before index, plus percent times the weight at index, divided by the sum
    /// of all weights. For weights 2,3,5 with index 1 and percent 0.5, this is (2+1.5)/10 = 0.35.
    /// </summary>
    public float GetProgress(int index, float percent) {
        if (mIsChanged) {
            mIsChanged = false;
            total = 0;
            for (int i = 0; i < stepList.Length; i++) {
                total += stepList[i];
            }

            // When every weight is 0 the result is 0, not a division by zero.
            if (total <= 0)
                total = 1;
        }

        // The sum before index is cached per index. The initial mIndex 0 matches the initial
        // currSum 0.
        if (index != mIndex) {
            mIndex = index;
            currSum = 0;
            for (int i = 0; i < stepList.Length; i++) {
                if (i < index) {
                    currSum += stepList[i];
                } else {
                    break;
                }
            }
        }

        float n = 0;
        // An out-of-range index adds nothing. For an index at or past the end, currSum already
        // holds every weight, so the result is 1.
        if (index >= 0 && index < stepList.Length) {
            n = percent * stepList[index];
        }

        n = (currSum + n) / total;

        return n;
    }
}
