using UnityEngine;
using System.Collections;
using System.IO;

public class TakeScreenShot : MonoBehaviour
{

    int count = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(ScreenshotEncode());
        }
    }

    IEnumerator ScreenshotEncode()
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        //Encode the texture into PNG
        yield return 0;

        byte[] bytes = texture.EncodeToPNG();
        // Creating the folder each time is harmless when it already exists and needed on first
        // use.
        Directory.CreateDirectory(Application.dataPath + "/../Screenshots");
        // count starts at zero per run and moves past the files earlier runs saved, so none is
        // overwritten.
        while (File.Exists(Application.dataPath + "/../Screenshots/Screenshot-" + count + ".png"))
        {
            count++;
        }
        File.WriteAllBytes(Application.dataPath + "/../Screenshots/Screenshot-" + count + ".png", bytes);
        count++;

        // Texture is released after encoding to avoid growing memory per capture.
        DestroyObject(texture);

        Debug.Log(Application.dataPath + "/../Screenshots/Screenshot-" + (count - 1) + ".png");
    }
}
