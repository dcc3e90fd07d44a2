using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动射击（瞄准辅助道具）：选一只视野内活着的动物（优先关卡目标），
/// 摄像机转向它的目标部位后替玩家开一枪，这一枪必中该部位。
/// </summary>
public class AutoShooting : SingletonUnity<AutoShooting>
{
    // 转向目标所用的时间
    public float aimTime = 0.6f;

    // 瞄准后等待开枪的最长时间
    public float shootTimeOut = 2f;

    // 地形所在层：挡住视线的动物不选
    const int GroundMask = 1 << 11;

    private bool isAutoShooting = false;
    private Animal mTargetAnimal;
    private Vector3 mHitPosition;
    private string mHitBodyName = "Body";
    private Quaternion mStartRotation;
    private float mTime;

    public bool IsAutoShoting
    {
        get { return isAutoShooting; }
    }

    public Animal TargetAnimal
    {
        get { return mTargetAnimal; }
    }

    public Vector3 HitPosition
    {
        get { return mHitPosition; }
    }

    public string HitBodyName
    {
        get { return mHitBodyName; }
    }

    protected override void Awake()
    {
        base.Awake();
        Messager.onWeaponShootEnd += OnWeaponShootEnd;
    }

    protected override void OnDestroy()
    {
        Messager.onWeaponShootEnd -= OnWeaponShootEnd;
        base.OnDestroy();
    }

    /// <summary>
    /// 视野里没有可打的动物时返回 false
    /// </summary>
    public bool StartAutoShooting()
    {
        if (isAutoShooting || !SingletonUnity<PlayerCamera>.Exists)
        {
            return false;
        }
        PlayerCamera playerCamera = SingletonUnity<PlayerCamera>.Instance;
        Animal animal = FindTarget(playerCamera);
        if (animal == null)
        {
            return false;
        }

        mTargetAnimal = animal;
        mHitBodyName = GetHitBodyName();
        mHitPosition = animal.GetUseAutoShotingAnimalHitPosition(mHitBodyName, playerCamera.transform.position);
        mStartRotation = playerCamera.transform.rotation;
        mTime = 0f;
        isAutoShooting = true;
        return true;
    }

    public void StopAutoShoooting()
    {
        isAutoShooting = false;
    }

    void LateUpdate()
    {
        if (!isAutoShooting)
        {
            return;
        }
        if (!SingletonUnity<PlayerCamera>.Exists || mTargetAnimal == null || !mTargetAnimal.IsALive)
        {
            StopAutoShoooting();
            return;
        }

        Transform cameraTransform = SingletonUnity<PlayerCamera>.Instance.transform;
        mHitPosition = mTargetAnimal.GetUseAutoShotingAnimalHitPosition(mHitBodyName, cameraTransform.position);
        mTime += Time.deltaTime;

        Vector3 direction = mHitPosition - cameraTransform.position;
        if (direction.sqrMagnitude > 1E-04f)
        {
            Quaternion aim = Quaternion.LookRotation(direction);
            cameraTransform.rotation = Quaternion.Slerp(mStartRotation, aim, MathUtil.SmoothLerp(0f, 1f, mTime / aimTime));
        }

        if (mTime >= aimTime)
        {
            if (SingletonDontDestoryUnity<GameManger>.Exists && SingletonDontDestoryUnity<GameManger>.Instance.Player != null)
            {
                SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
            }
            if (mTime >= aimTime + shootTimeOut)
            {
                StopAutoShoooting();
            }
        }
    }

    void OnWeaponShootEnd()
    {
        if (isAutoShooting && mTime >= aimTime)
        {
            StopAutoShoooting();
        }
    }

    // 视野内、没被地形挡住、离屏幕中心最近的活动物；关卡目标优先
    private Animal FindTarget(PlayerCamera playerCamera)
    {
        Camera camera = playerCamera.Camera != null ? playerCamera.Camera : playerCamera.camera;
        if (camera == null)
        {
            return null;
        }
        Vector3 cameraPosition = playerCamera.transform.position;
        string target = null;
        if (SingletonDontDestoryUnity<GameManger>.Exists && SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager != null &&
            SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData != null)
        {
            target = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData.target;
        }

        Animal best = null;
        bool bestIsTarget = false;
        float bestDistance = float.MaxValue;
        List<Animal> animals = ListedUnity<Animal>.ALL;
        for (int i = 0; i < animals.Count; i++)
        {
            Animal animal = animals[i];
            if (animal == null || !animal.IsALive || !animal.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 position = animal.LookViewPosition;
            Vector3 screen = camera.WorldToScreenPoint(position);
            if (screen.z <= 0f || screen.x < 0f || screen.y < 0f || screen.x > camera.pixelWidth || screen.y > camera.pixelHeight)
            {
                continue;
            }
            if (Physics.Linecast(cameraPosition, position, GroundMask))
            {
                continue;
            }

            bool isTarget = !string.IsNullOrEmpty(target) && animal.CurrentAnimalData != null &&
                            animal.CurrentAnimalData.AnimalName == target;
            float distance = (new Vector2(screen.x, screen.y) - playerCamera.ScreenCenter).sqrMagnitude;
            if (best == null || (isTarget && !bestIsTarget) || (isTarget == bestIsTarget && distance < bestDistance))
            {
                best = animal;
                bestIsTarget = isTarget;
                bestDistance = distance;
            }
        }
        return best;
    }

    // 关卡要求的部位，没有要求时打头
    private string GetHitBodyName()
    {
        if (SingletonDontDestoryUnity<GameManger>.Exists && SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager != null)
        {
            LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
            if (levelData != null && !string.IsNullOrEmpty(levelData.OrgameName) && DataManager.GetBodyData(levelData.OrgameName) != null)
            {
                return levelData.OrgameName;
            }
        }
        if (DataManager.GetBodyData("Head") != null)
        {
            return "Head";
        }
        return "Body";
    }
}
