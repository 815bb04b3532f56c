/*
 * Watches the sibling UICenterOnChild. When the carousel has finished centering on an entry, it
 * passes that entry's showcase item to the handler, which updates the item and attribute displays.
 */
using UnityEngine;

[RequireComponent(typeof(UICenterOnChild))]
public class UIItemDragWhistleblower : MonoBehaviour
{
    public GUIHandler mHandler;
    UICenterOnChild mCenterOnChild;

    bool mWasFinished = false;

    /// <summary>
    /// The callback is hooked up once, the first time the component is seen. RequireComponent makes
    /// sure GetComponent finds it. This assignment replaces any onFinished callback that was
    /// already set.
    /// </summary>
    public void Update()
    {
        if(mCenterOnChild == null)
        {
            mCenterOnChild = GetComponent<UICenterOnChild>();
            mCenterOnChild.onFinished = WhistleBlow;
        }
    }

    /// <summary>
    /// Calling Update here registers the callback before the first frame.
    /// </summary>
    public void Start()
    {
        Update();
    }

    /// <summary>
    /// Once the middle item is settled, call the references.
    /// </summary>
    public void WhistleBlow()
    {
        // The item stays null when nothing is centered or the centered object has no
        // UIShowcaseDrag. Both handler calls still run, with the null item.
        Item lItem = null;
        if (mCenterOnChild != null && mCenterOnChild.centeredObject != null && mCenterOnChild.centeredObject.GetComponent<UIShowcaseDrag>() != null)
        {
            lItem = mCenterOnChild.centeredObject.GetComponent<UIShowcaseDrag>().mItemShowcase.mItem;
        }

        mHandler.DisplayItemValues(lItem);
        mHandler.DisplayAttributeValues(lItem);
    }
}
