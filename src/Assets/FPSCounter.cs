using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    public float updateInterval = 0.5f;
    public Rect position = new Rect(10, 10, 75, 25);
    string text = string.Empty;

    private void Start()
    {
        this.timeleft = this.updateInterval;
    }

    private void OnGUI()
    {
        GUI.Label(this.position, this.text, "box");
    }

    private void Update()
    {
        this.timeleft -= Time.deltaTime;
        this.accum += Time.timeScale / Time.deltaTime;
        this.frames++;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            this.text = string.Format("{0:F2} FPS", accum / frames);
            this.timeleft = this.updateInterval;
            this.accum = 0.0f;
            this.frames = 0;
        }
    }
}
