/*
 * Draws an on-screen panel of memory and frame-rate figures that a flick gesture opens and closes.
 * Update reads flicks from AppSystem.Control and flips m_bShow. OnGUI does nothing while m_bShow
 * is false; otherwise it samples GC and profiler figures, keeps running values in the fields
 * between calls, and renders them as one text block inside a box. Sampling only happens inside
 * OnGUI, so the collection timing and allocation rate go stale while the panel is hidden.
 */
using System;
using System.Text;

/// <summary>
/// デバッグ表示.
/// </summary>
public class DebugDisplay : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// These are fractions of the screen size for the panel box: on a 1000x500 screen the box sits
    /// at (10, 5) and is 800x150. The bottom rate also sets the flick zone in Update.
    /// </summary>
    private const float c_m_fLeftRate = 0.01f;
    private const float c_m_fTopRate = 0.01f;
    private const float c_m_fRightRate = 0.8f;
    private const float c_m_fBottomRate = 0.3f;

    private const int c_m_iMBSize = 1048576; // 1MB

    public bool m_bShow;
    /// <summary>
    /// These hold the realtimeSinceStartup time and the count of the last gen-0 collection seen.
    /// m_fDelta holds the gap between the last two detected collections, and m_fLastDeltaTime holds
    /// the frame time at the moment of detection.
    /// </summary>
    private float m_fLastCollect = 0;
    private float m_fLastCollectNum = 0;
    private float m_fDelta = 0;
    private float m_fLastDeltaTime = 0;
    /// <summary>
    /// These hold the bytes gained over the last sampling window of about 0.3 s, plus the total and
    /// time of that sample. m_fLastAllocSet starts far in the past, so the first OnGUI samples at
    /// once.
    /// </summary>
    private int m_iAllocRate = 0;
    private int m_iLastAllocMemory = 0;
    private float m_fLastAllocSet = -9999;
    /// <summary>
    /// These hold the current managed total, the total just before the last detected collection,
    /// and the highest total seen.
    /// </summary>
    private int m_iAllocMem = 0;
    private int m_iCollectAlloc = 0;
    private int m_iPeakAlloc = 0;

    /// <summary>
    /// スタート.
    /// </summary>
    public void Start()
    {
		// GUILayoutを使わない
		useGUILayout = false;
    }

    /// <summary>
    /// アップデート.
    /// </summary>
    public void Update()
    {
        if (m_bShow)
        {
            // Closing needs an upward flick and opening needs a downward one, both inside the same
            // band.
            if (AppSystem.Control.IsPushKey(AppSystem.InputManager.ECode.FLICK_UP))
            {
                UnityEngine.Vector2 pos = AppSystem.Control.GetPushPosition();
                // A flick only counts when its y is above the screen height times (1 - 0.3); on a
                // 1000-pixel-high screen that means y above 700.
                if (pos.y > UnityEngine.Screen.height - UnityEngine.Screen.height * c_m_fBottomRate)
                {
                    m_bShow = false;
                }
            }
        }
        else
        {
            if (AppSystem.Control.IsPushKey(AppSystem.InputManager.ECode.FLICK_DOWN))
            {
                if (AppSystem.Control.GetPushPosition().y > UnityEngine.Screen.height - UnityEngine.Screen.height * c_m_fBottomRate)
                {
                    m_bShow = true;
                }
            }
        }
    }

    /// <summary>
    /// 描画.
    /// </summary>
    public void OnGUI()
    {
        if (false == m_bShow)
        {
            return;
        }
        int iColNum = System.GC.CollectionCount(0);
        // A changed gen-0 count means at least one collection ran since the last draw. Several
        // collections between two draws are seen as a single change.
        if (m_fLastCollectNum != iColNum)
        {
            m_fLastCollectNum = iColNum;
            m_fDelta = UnityEngine.Time.realtimeSinceStartup - m_fLastCollect;
            m_fLastCollect = UnityEngine.Time.realtimeSinceStartup;
            m_fLastDeltaTime = UnityEngine.Time.deltaTime;
            // At this point m_iAllocMem still holds the previous draw's total, so this records
            // roughly how much was allocated just before the collection.
            m_iCollectAlloc = m_iAllocMem;
        }

        m_iAllocMem = (int)System.GC.GetTotalMemory(false);
        m_iPeakAlloc = m_iAllocMem > m_iPeakAlloc ? m_iAllocMem : m_iPeakAlloc;

        // The allocation delta is sampled at most every 0.3 s. For example, 40 MB followed by 42
        // MB gives a rate of 2 MB per window, not per second.
        if (UnityEngine.Time.realtimeSinceStartup - m_fLastAllocSet > 0.3f)
        {
            int iAlloc = m_iAllocMem - m_iLastAllocMemory;
            m_iLastAllocMemory = m_iAllocMem;
            m_fLastAllocSet = UnityEngine.Time.realtimeSinceStartup;
            // A drop means a collection freed memory, so the old rate is kept instead of showing a
            // negative figure.
            if (iAlloc >= 0)
            {
                m_iAllocRate = iAlloc;
            }
        }

        StringBuilder sbBuilder = new StringBuilder();
        sbBuilder.Append("Currently allocated\t\t\t");
        // Byte counts are divided by 1048576 and rounded to whole MB by the "0" format.
        sbBuilder.Append((m_iAllocMem / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Peak allocated\t\t\t\t");
        sbBuilder.Append((m_iPeakAlloc / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb(last\tcollect ");
        sbBuilder.Append((m_iCollectAlloc / c_m_iMBSize).ToString("0"));
        sbBuilder.Append(" mb)\n");
        sbBuilder.Append("Used Prog Heap\t\t\t\t");
        sbBuilder.Append((UnityEngine.Profiler.usedHeapSize / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Mono Used\t\t\t\t\t");
        sbBuilder.Append((UnityEngine.Profiler.GetMonoUsedSize() / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Mono Heap\t\t\t\t\t");
        sbBuilder.Append((UnityEngine.Profiler.GetMonoHeapSize() / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Total Alloc Mem\t\t\t\t");
        sbBuilder.Append((UnityEngine.Profiler.GetTotalAllocatedMemory() / (float)c_m_iMBSize).ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("System memory\t\t\t");
        // systemMemorySize is already in MB, so it is not divided.
        sbBuilder.Append(UnityEngine.SystemInfo.systemMemorySize.ToString("0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Allocation rate\t\t\t\t");
        sbBuilder.Append((m_iAllocRate / (float)c_m_iMBSize).ToString("0.0"));
        sbBuilder.Append("mb\n");
        sbBuilder.Append("Collection frequency\t\t");
        sbBuilder.Append(m_fDelta.ToString("0.00"));
        sbBuilder.Append("s\n");
        sbBuilder.Append("Last collect delta\t\t\t");
        sbBuilder.Append(m_fLastDeltaTime.ToString("0.000"));
        sbBuilder.Append("s(");
        // This shows the frame rate at the moment the last collection was noticed, next to the
        // current rate taken from this frame's deltaTime.
        sbBuilder.Append((1.0f / m_fLastDeltaTime).ToString("0.0"));
        sbBuilder.Append(" fps)");
        sbBuilder.Append("\n" + (1.0f / UnityEngine.Time.deltaTime).ToString("0.0") + " fps");
        sbBuilder.Append("\nLoaded Resources\t\t\t");
        sbBuilder.Append(Scene.Control.GetTotalLoadedResources().ToString() + " / ");
        sbBuilder.Append(AppSystem.Control.GetTotalLoadedResources().ToString());
        sbBuilder.Append("( scene / all )");
        sbBuilder.Append("\nScreen size\t\t\t\t\t");
        sbBuilder.Append(UnityEngine.Screen.width.ToString() + " / " + UnityEngine.Screen.height.ToString());

        // The box has empty text and only frames the label.
        UnityEngine.GUI.Box(new UnityEngine.Rect(UnityEngine.Screen.width * c_m_fLeftRate, UnityEngine.Screen.height * c_m_fTopRate, UnityEngine.Screen.width * c_m_fRightRate, UnityEngine.Screen.height * c_m_fBottomRate), string.Empty);
        // The label is moved in by 1% of the screen on the left and top and shrunk by the same
        // amount, so on a 1000x500 screen it spans 790x145 starting at (20, 10), inside the box.
        UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * c_m_fLeftRate + UnityEngine.Screen.width * 0.01f, UnityEngine.Screen.height * c_m_fTopRate + UnityEngine.Screen.height * 0.01f, UnityEngine.Screen.width * c_m_fRightRate - UnityEngine.Screen.width * 0.01f, UnityEngine.Screen.height * c_m_fBottomRate - UnityEngine.Screen.height * 0.01f), sbBuilder.ToString());
    }

}
