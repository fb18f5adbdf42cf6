/*
 * Caps the frame rate at 60. The first time a measured interval averages under 40 fps, it lowers
 * the quality level by one and removes itself.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    public float UpdateInterval = 0.5f;

    private float _lastInterval;
    private int _frames = 0;
    private float _fps;

    private void Awake()
    {
        Application.targetFrameRate = 60;//锁定在60帧
        _lastInterval = Time.realtimeSinceStartup;
        _frames = 60;
    }

    private void Update()
    {
        _frames++;
        if (Time.realtimeSinceStartup > _lastInterval + UpdateInterval)
        {
            // Frames counted since the last check, divided by real elapsed time, e.g. 18 frames in
            // 0.5 s gives 36 fps.
            _fps = _frames / (Time.realtimeSinceStartup - _lastInterval);
            _frames = 0;
            _lastInterval = Time.realtimeSinceStartup;

            if (_fps<40)
            {
                //先进行降低渲染质量
                QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() - 1, true);
                Destroy(this);
            }
        }
    }
}
