/*
 * Shows or hides the popup. The Help camera-event action toggles it, and the close button hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Exoa.Events;

public class HelpPopup : MonoBehaviour
{
    public RectTransform popup;
    public Button closeBtn;

    bool shown;

    void OnDestroy()
    {
        // Unsubscribing from the static event stops it from calling this component after it is
        // destroyed.
        CameraEvents.OnRequestButtonAction -= OnRequestButtonAction;
    }

    void Start()
    {
        closeBtn.onClick.AddListener(OnClickClose);
        // Starting hidden keeps shown in step with the popup.
        Show(false);
        CameraEvents.OnRequestButtonAction += OnRequestButtonAction;
    }

    void OnRequestButtonAction(CameraEvents.Action action, bool active)
    {
        if (action == CameraEvents.Action.Help)
        {
            shown = !shown;
            Show(shown);
        }
    }

    void OnClickClose()
    {
        Show(false);
    }

    void Show(bool v)
    {
        // Storing v here makes a toggle after a close start from hidden.
        shown = v;
        popup.gameObject.SetActive(v);
    }
}
