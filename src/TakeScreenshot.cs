using UnityEngine;

// Simple game object that when backslash is pressed, a screenshot is taken.
[ExecuteInEditMode]
public class TakeScreenshot : MonoBehaviour // Inherit MonoBehaviour to be able to easily attach script to game
{
    int screenshotIndex;
    /// <summary>
    /// Resolution multiplier for captures. For example, 4 on a 1280x720 screen gives 5120x2880.
    /// </summary>
    public int supersize = 4;

    void Start()
    {
    }

    void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Backslash))
        {
            Take();
        }
    }

    [ContextMenu("Take screenshot")]
    public void Take()
    {
        // The index is not saved, so numbering restarts at 0 in each session and reuses earlier
        // names.
        Application.CaptureScreenshot("Screenshot_" + screenshotIndex++ + ".png", supersize);
        Debug.Log("Screenshot saved: Screenshot_" + (screenshotIndex - 1));
    }
}
