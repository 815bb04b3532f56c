/*
 * On click, shows the linked buff in the tooltip.
 */
using UnityEngine;

public class HUDTooltippBuff : MonoBehaviour
{
    public HUDTooltipp mTooltipp;
    public BuffBase mBuff;

    public void OnClick()
    {
        mTooltipp.SetOneBuff(mBuff);
    }
}
