/*
 * Persistent overlay near the bottom of the screen that draws the frame rate, AppUtil's memory
 * size and an L or S low-device marker; on Awake it can also force low mode.
 */
using UnityEngine;

public class GamePerformance : MonoBehaviour {
    Rect labRec;
    GUIStyle sty;
    [DortanorInspector(label = "测试低端机")]
    public bool isTestLow = false;
    void Awake() {
        DontDestroyOnLoad(gameObject);
        labRec = new Rect(10, 0, 400, Screen.height * 0.1f);
        SetLabRect();
        sty = new GUIStyle();
        sty.normal.textColor = Color.red;
        sty.fontSize = Mathf.FloorToInt(Screen.height * 0.07f);
        if (isTestLow) {
            DortanorInstanceEasy<AppUtil>.instance.TestFrame();
        }
    }

    private float FpsNum = 0;
    private int count = 0;
    private float time = 0;
    void Update() {
        count++;
        time += Time.deltaTime;
        // Averages over just over a second and keeps the overshoot; e.g. 55 frames in 1.02 s gives
        // about 54 fps and carries 0.02 s into the next window.
        if (time >= 1) {
            FpsNum = count / time;
            count = 0;
            time = time - 1;
        }
    }
    void OnGUI() {
        // The label is repositioned on every draw so it stays at 90% of the current screen height.
        SetLabRect();
        GUI.Label(labRec, "FPS: " + Mathf.RoundToInt(FpsNum)
            + " | " + AppUtil.memorySize + " | " + (AppUtil.isLow ? "L" : "S"), sty);
    }

    void SetLabRect() {
        labRec.y = Screen.height * 0.9f;
    }
}
