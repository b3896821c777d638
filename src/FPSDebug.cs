using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the smoothed frame time and FPS in this object's Text component
/// </summary>
public class FPSDebug : MonoBehaviour
{
    float deltaTime = 0.0f;
    Text fpsUIText;
    // Use this for initialization
    void Start()
    {
        fpsUIText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the value from the previous frame, so the very first frame divides by a zero
        // average.
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        // Moves 10% toward each new frame time: an average of 0.016 with a frame of 0.026 becomes
        // 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fpsUIText.text = text;
    }
}
