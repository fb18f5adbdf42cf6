using UnityEngine;

/// <summary>
/// 小球管理器：小球在塔旁（x 0.6）上下运动，落到楼层时由下方的平台决定穿过、弹起或死亡
/// </summary>
public class BallManage : MonoBehaviour
{
    private const float gravity = -25f;
    private const float bounceSpeed = 7f;
    private const float maxFallSpeed = 20f;

    [SerializeField, Tooltip("渲染器")]
    private MeshRenderer meshRenderer;

    /// <summary>
    /// 当前使用的皮肤
    /// </summary>
    public int SkinId { get; private set; }

    private float speed;
    private bool isPlay;
    private bool isFreeFall;

    /// <summary>
    /// 上次弹起后连续穿过的楼层数
    /// </summary>
    private int passCount;

    private void Start()
    {
        EventManage.Manage.AddEventListener(EventKey.UseSkinChange, delegate (object obj) { init(); });
    }

    /// <summary>
    /// 穿上玩家当前的皮肤
    /// </summary>
    public void init()
    {
        SkinId = User.Mange.UseSkin;
        meshRenderer.material.SetTexture("_MainTex", Resources.Load<Texture>("Skin/skin_" + SkinId));
    }

    /// <summary>
    /// 大厅中停放
    /// </summary>
    public void onHall()
    {
        isPlay = false;
        isFreeFall = false;
        transform.position = new Vector3(0.6f, 1f, 0f);
    }

    /// <summary>
    /// 准备开始，位置保持不变（复活后由复活点决定）
    /// </summary>
    public void reset()
    {
        speed = 0;
        passCount = 0;
        isFreeFall = false;
        isPlay = true;
    }

    /// <summary>
    /// 从顶层上方落下，落地后通知开始
    /// </summary>
    public void doFreeFall()
    {
        isPlay = false;
        isFreeFall = true;
        speed = 0;
        transform.position = new Vector3(0.6f, ArenaManage.Manage.CurrentBuilding.transform.position.y + ArenaManage.FloorStep, 0f);
    }

    void FixedUpdate()
    {
        // 暂停（死亡、升级）时小球不动
        if (!isFreeFall && !(isPlay && GameManage.Interface.CurrentGameState.Equals(GameState.InGame)))
        {
            return;
        }
        speed = Mathf.Max(speed + gravity * Time.deltaTime, -maxFallSpeed);
        Vector3 pos = transform.position;
        pos.y += speed * Time.deltaTime;
        Building building = ArenaManage.Manage.CurrentBuilding;
        if (building != null && speed < 0 && pos.y <= building.transform.position.y)
        {
            onReachBuilding(building, ref pos);
        }
        transform.position = pos;
    }

    private void onReachBuilding(Building building, ref Vector3 pos)
    {
        if (isFreeFall)
        {
            pos.y = building.transform.position.y;
            isFreeFall = false;
            speed = 0;
            transform.position = pos;
            EventManage.Manage.InvokeEvent(EventKey.PlayFreeFallEnd, null);
            return;
        }

        Terrace terrace = building.getTerrace(ArenaManage.Manage.AllBuilding.localEulerAngles.y);
        if (passCount >= 3)
        {
            // 加速状态击碎下一层，无论上面是什么
            building.doSmashed();
            GameObject effect = ImpactEffectManage.Manage.getImpactEffect(1);
            effect.transform.position = pos;
            effect.SetActive(true);
            EventManage.Manage.InvokeEvent(EventKey.PlayStateChange, true);
            EventManage.Manage.InvokeEvent(EventKey.PlayRapidDrop, false);
            EventManage.Manage.InvokeEvent(EventKey.ThroughCheckPoint, ++passCount);
            doBounce(building, ref pos);
        }
        else if (terrace == null)
        {
            passCount++;
            EventManage.Manage.InvokeEvent(EventKey.ThroughCheckPoint, passCount);
            if (passCount == 3)
            {
                EventManage.Manage.InvokeEvent(EventKey.PlayRapidDrop, true);
            }
        }
        else if (terrace.terraceType.Equals(TerraceType.Obstacle))
        {
            pos.y = building.transform.position.y;
            speed = 0;
            isPlay = false;
            EventManage.Manage.InvokeEvent(EventKey.PlayDie, null);
        }
        else
        {
            doBounce(building, ref pos);
        }
    }

    private void doBounce(Building building, ref Vector3 pos)
    {
        pos.y = building.transform.position.y;
        speed = bounceSpeed;
        passCount = 0;
    }
}
