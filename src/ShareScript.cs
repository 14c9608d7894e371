using UnityEngine;
using System.IO;

/// <summary>
/// Shares the level's screenshot: while Active it writes pauseImage as a PNG into the data folder,
/// hands that file to the platform and turns itself off.
/// </summary>
public class ShareScript : MonoBehaviour
{
    public Texture2D pauseImage;
    public bool Active;

    void Update()
    {
        if (Active)
        {
            string path = Application.persistentDataPath + "/share.png";
            File.WriteAllBytes(path, pauseImage.EncodeToPNG());
            Application.OpenURL(path);
            Active = false;
        }
    }
}
