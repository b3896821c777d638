using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScreenShot : MonoBehaviour {
    private int count = 0;
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown("k")) {
            StartCoroutine (ScreenshotEncode());
        }
	}

    /// <summary>
    /// Reads the back buffer only after the frame has rendered; reading earlier captures an
    /// incomplete image.
    /// </summary>
    IEnumerator ScreenshotEncode() {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // Texture matches the current screen size; RGB24 drops alpha.
        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        //Encode the texture into PNG
        yield return 0;

        byte[] bytes = texture.EncodeToPNG();
        // Files land beside the data folder; count restarts at zero each run and moves past the
        // files earlier runs saved, so none is overwritten.
        while (File.Exists (Application.dataPath + "/../testscreen-" + count + ".png")) {
            count++;
        }
        File.WriteAllBytes (Application.dataPath + "/../testscreen-" + count + ".png", bytes);
        count++;

        // Frees the texture each capture; without it every key press leaks a full-screen texture.
        DestroyObject(texture);

        Debug.Log(Application.dataPath + "/../testscreen-" + (count - 1) + ".png");
    }
}
