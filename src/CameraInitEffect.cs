/*
 * Eases the main camera's orthographic size from StartValue toward EndValue while OnGUI fades a
 * full-screen Fade texture from half opacity to clear. Both start only after the first frame
 * shorter than 0.05 s, so long loading frames don't jump the animation.
 */
using UnityEngine;

public class CameraInitEffect : MonoBehaviour
{
    public float StartValue = 0.05f;
    public float EndValue = 0.45f;
    public float Strength = 5;
    private float CamDeltaValue;
    public Texture Fade;
    private float FadeDeltaValue;
    private bool Done = false;
    private bool DelayStart = true;

    void Start()
    {
        CamDeltaValue = StartValue;
        Camera.main.orthographicSize = CamDeltaValue;
        FadeDeltaValue = 0.5f;
    }

    void Update()
    {
        if (Time.deltaTime < 0.05f)
        {
            DelayStart = false;
        }

        if (!Done && !DelayStart)
        {
            // Each frame closes deltaTime*Strength of the remaining gap; for example, 0.016*5
            // gives 8%.
            CamDeltaValue = Mathf.Lerp(CamDeltaValue, EndValue, Time.deltaTime * Strength);
            Camera.main.orthographicSize = CamDeltaValue;
            FadeDeltaValue = Mathf.Lerp(FadeDeltaValue, 0.0f, Time.deltaTime * Strength);
            if (FadeDeltaValue < 0.0001f) Done = true;
        }
    }

    void OnGUI()
    {
        if (!Done && !DelayStart)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, FadeDeltaValue);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Fade, ScaleMode.StretchToFill, true, 1.0f);
        }
    }
}
