using UnityEngine;

/// <summary>
/// A bush in Rupee Ruckus; value 50 hides a gem. A cut is asked for with SetCut and applied by
/// the manager's CutShrubCallback through DoSetCut.
/// </summary>
public class Shrub : MonoBehaviour
{
    public int index;
    public int value;
    public bool cut;

    public void SetCut(int cutter)
    {
        (GameManagerBase.instance as GameManager_RupeeRuckus).CutShrubCallback(cutter, value > 0, index);
    }

    public void DoSetCut()
    {
        cut = true;
    }
}
