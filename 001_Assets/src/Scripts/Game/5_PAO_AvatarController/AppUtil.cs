/*
 * Singleton that, when first created, keeps the screen from sleeping and caps the frame rate by
 * system memory: 512 MB or less caps it at 32 and marks the device low, and anything more caps it
 * at 50.
 */
using UnityEngine;

public class AppUtil : DortanorInstanceEasy<AppUtil> {
    private bool m_isLow = false;
    public static bool isLow {
        get { return instance.m_isLow; }
    }
    private int m_memorySize = 0;
    public static int memorySize {
        get { return instance.m_memorySize; }
    }
    public void Init() { }

    private const int frameLow = 32;
    private const int frameNormal = 50;

    /// <summary>
    /// Forces the low path; the memorySize of -1 shows in the FPS overlay as the marker of this
    /// forced mode.
    /// </summary>
    public void TestFrame() {
        UnityEngine.Application.targetFrameRate = frameLow;
        m_isLow = true;
        m_memorySize = -1;
    }

    protected override void OnInstance() {
        base.OnInstance();

        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

        m_memorySize = (int)Mathf.Abs(SystemInfo.systemMemorySize);
        if (m_memorySize<513) {
            UnityEngine.Application.targetFrameRate = frameLow;
            m_isLow = true;
        } else {
            UnityEngine.Application.targetFrameRate = frameNormal;
        }
    }
}
