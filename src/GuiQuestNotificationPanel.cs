/*
 * Clicking the notification panel asks the shared quest notification to fade out early.
 */
using UnityEngine;

public class GuiQuestNotificationPanel : MonoBehaviour
{
    void OnClick()
    {
        GuiQuestNotification.GetInstance().Proceed();
    }
}
