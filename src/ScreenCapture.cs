/*
 * Also runs in edit mode. Ticking Capture saves a PNG screenshot on the next Update and then
 * clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenCapture : MonoBehaviour
{
    public bool Capture;
    public string imageName;
    public string path;
    public int resWidth = 2048;
    public int resHeight = 1152;

    void Start()
    {
    }

    void Update()
    {
        if (Capture)
        {
            CaptureScreen();
            Capture = false;
        }
    }

    void CaptureScreen()
    {
        // The parts are joined directly, so path needs its own trailing separator.
        Application.CaptureScreenshot(path + imageName + ".png");
    }


}
