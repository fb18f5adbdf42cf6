/*
 * Controls the battle camera: LateUpdate keeps it from staying more than OffsetY above the target,
 * a PlayRapidDrop event toggles speed effects and a short shake, doStretch slides it sideways and
 * back, and onHall resets it and loads the arena background. The starting position and rotation
 * are cached in Awake so later resets return to them. Background textures are cached by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManage : MonoBehaviour {
    /// <summary>
    /// 跟随目标
    /// </summary>
    [SerializeField, Tooltip("跟随目标")] private Transform target;


    /// <summary>
    /// 背景粒子
    /// </summary>
    [SerializeField, Tooltip("背景粒子")] private ParticleSystem bgParticle;
    /// <summary>
    /// 加速粒子
    /// </summary>
    [SerializeField, Tooltip("加速粒子")] private GameObject accelerationParticle;
    /// <summary>
    /// 背景渲染器
    /// </summary>
    [SerializeField, Tooltip("背景渲染器")] private MeshRenderer bgMeshRenderer;


    //背景贴图容器
    private Dictionary<int, Texture> bgTextureDic;

    /// <summary>
    /// 背景粒子修改器
    /// </summary>
    private ParticleSystem.MainModule bgmainModule;
    /// <summary>
    /// 镜头初始的方位与位置
    /// </summary>
    private Vector3 initVec, initPos;

    /// <summary>
    /// 是否跟随
    /// </summary>
    private bool isFollow = true;

    /// <summary>
    /// 拉伸跟随的Y轴偏移量
    /// </summary>
    private float OffsetY = 0.5f;

    private void Awake()
    {
        initPos = this.transform.position;

        bgTextureDic = new Dictionary<int, Texture>();

        initVec = this.transform.localEulerAngles;
        bgmainModule = bgParticle.main;

        EventManage.Manage.AddEventListener(EventKey.PlayRapidDrop, onPlayRapidDrop);

        // Full-screen layouts keep the target further below the camera: 1.0 instead of 0.5.
        if (FullScreenAdaptation.Manage.isFullScreen) {
            OffsetY = 1.0f;
        }
    }

    /// <summary>
    /// 返回大厅时调用
    /// </summary>
    public void onHall() {
        this.transform.position = initPos;

        // Level is clamped to 1..Count-1; with 10 rows, level 0 reads row 1 and level 15 reads row
        // 9.
        int arenaLevel = Mathf.Clamp(User.Mange.ArenaLevel, 1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count-1);

        ArenaLayoutData arenaLayoutdata = DataManage.Manage.getTable<ArenaLayoutData>().getData(arenaLevel);
        setBgTexture(arenaLayoutdata.background);
    }

    /// <summary>
    /// 监测是否加速中
    /// </summary>
    private void onPlayRapidDrop(object obj) {
        if ((bool)obj) {
            accelerationParticle.SetActive(true);
            // simulationSpeed 10 speeds the background particles during a rapid drop; 0.5 is the
            // normal pace.
            bgmainModule.simulationSpeed = 10f;
            StartCoroutine(shake(0.1f));
        } else {
            accelerationParticle.SetActive(false);
            bgmainModule.simulationSpeed = 0.5f;
        }
    }

    /// <summary>
    /// 摄像机抖动
    /// </summary>
    private IEnumerator shake(float _shakeTime)
    {
        while (_shakeTime > 0f)
        {
            // Each frame tilts x and y by a random amount in -0.6..0.6 degrees around the initial
            // angles; z is held at 0.
            float x = initVec.x + (-1f + 2f * UnityEngine.Random.value) * .6f;
            float y = initVec.y + (-1f + 2f * UnityEngine.Random.value) * .6f;
            Vector3 lp = new Vector3(x, y, 0f);
            this.transform.localEulerAngles = lp;
            yield return new WaitForEndOfFrame();
            // Time is subtracted after the yield, so a 0.1 s shake lasts a few frames before the
            // rotation is restored.
            _shakeTime -= Time.deltaTime;
        }
        this.transform.localEulerAngles = initVec;
    }

    /// <summary>
    /// 相机跟随
    /// </summary>
    void LateUpdate()
    {
        if (isFollow)
        {
            // The camera only moves down: if it sits more than OffsetY above the target it snaps
            // to target y + OffsetY; e.g. camera 10, target 9, offset 0.5 gives 9.5. A rising
            // target leaves it in place.
            if (this.transform.position.y - target.position.y > OffsetY)
            {
                this.transform.position = new Vector3(this.transform.position.x, target.position.y + OffsetY, this.transform.position.z);
            }
        }
    }

    /// <summary>
    /// 执行拉伸
    /// </summary>
    public void doStretch()
    {
        StartCoroutine(stretch());
    }

    /// <summary>
    /// 拉伸协程
    /// </summary>
    private IEnumerator stretch()
    {
        float dur = 0f;
        float time = 1.0f;
        //单次拉伸动画
        Vector3 startPos = this.transform.position;
        Vector3 endPos = new Vector3(5f, this.transform.position.y, this.transform.position.z);
        Vector3 pos = Vector3.zero;
        // dur can pass time on the last step; Vector3.Lerp clamps t to 1, so x ends exactly on 5.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            // Only x is animated; y and z are read live so the downward follow in LateUpdate keeps
            // working during the stretch.
            this.transform.position = new Vector3(pos.x, this.transform.position.y, this.transform.position.z);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        //回归拉伸动画
        dur = 0f;
        time = 0.5f;
        startPos = this.transform.position;
        // Returns x to 3.6 over 0.5 s after a 0.5 s hold at 5.
        endPos = new Vector3(3.6f, this.transform.position.y, this.transform.position.z);
        while (dur <= time)
        {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            this.transform.position = new Vector3(pos.x, this.transform.position.y, this.transform.position.z);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 设置背景贴图
    /// </summary>
    /// <param name="textureId">贴图ID</param>
    public void setBgTexture(int textureId)
    {
        if (!bgTextureDic.ContainsKey(textureId))
        {
            // Each id loads once; e.g. id 3 loads BgTexture/texture_3 and later calls reuse the
            // cached texture.
            Texture texture = Resources.Load<Texture>(string.Format("BgTexture/texture_{0:D}",textureId));
            bgTextureDic.Add(textureId, texture);
        }

        bgMeshRenderer.material.SetTexture("_MainTex", bgTextureDic[textureId]);
    }
}
