/*
 * Shows one weapon model in a 3D scene, fits upgrade parts (muzzle, magazine, sight) onto it from
 * the player's stored upgrade state, and moves the main camera with iTween to frame the whole
 * weapon or one of its mount points. The create methods build or reuse the model, find its mount
 * transforms, then call UpdatePart. DestroyWeapon and the rebuild branch inside the create methods
 * remove the model and any stashed default parts and reset the recorded part levels. Update runs a
 * small state machine: in WAIT_STATE a click or tap on the weapon's layer fires OnSmoothStart;
 * InitSmoothFinger switches to SHOW_STATE, where dragging rotates the model with smoothed yaw and
 * pitch and a short tap fires OnSmoothEnd; StopSmooth returns to WAIT_STATE. The camera distance
 * depends on the weapon collider's size and the screen aspect ratio, and the offset computed there
 * is reused when the camera moves to a part.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scene-wide singleton component; one weapon model is shown at a time, and every field below
/// describes that one model.
/// </summary>
public class UIShowWeaponModel : SingletonUnity<UIShowWeaponModel>
{
    /// <summary>
    /// NULL makes Update do nothing, WAIT_STATE only watches for a tap that starts inspection, and
    /// SHOW_STATE handles drag rotation plus a tap that ends it.
    /// </summary>
    public enum LookWeaponState
    {
        NULL,
        WAIT_STATE,
        SHOW_STATE,
    }

    /// <summary>
    /// CurrentData.tableName of the last weapon passed to a create method; a different name on the
    /// next call forces the model to be rebuilt instead of repositioned.
    /// </summary>
    private string mPreShowWeaponName;
    /// <summary>
    /// Table data of the shown weapon; UpdatePart reads upgrade data from it, so a create method
    /// must run before any UpdatePart call.
    /// </summary>
    private WeaponTableData mWeaponTableData;
    private GameObject mCurrentShowWeapon;
    /// <summary>
    /// Position given to the last create call; it is the default result of GetWeaponBodyPosition
    /// and the base of the camera target in MoveWeaponPartPosition.
    /// </summary>
    private Vector3 weaponPosition;

    /// <summary>
    /// Offset from the weapon position to the camera in normal viewing; showWeaponLookDir is the
    /// same offset with z set to 0 and is used when inspection starts.
    /// </summary>
    private Vector3 weaponLookDir = new Vector3(-1.124f, 0.5622f, -0.23f);
    private Vector3 showWeaponLookDir = new Vector3(-1.124f, 0.5622f, 0);
    /// <summary>
    /// Euler rotation the camera tweens to in every camera move in this class.
    /// </summary>
    private Vector3 cameraAngel = new Vector3(29.8f, 90, 0);
    /// <summary>
    /// Offset along the look direction last applied by AdjustCameraPosition; it stays zero until a
    /// weapon with a collider has been framed.
    /// </summary>
    private Vector3 currentAdjust = Vector3.zero;

    /// <summary>
    /// Mount points found by UpdateWeaponPartTransfrom; when a mount is missing it falls back to
    /// the weapon root, and UpdatePart treats the root as "no mount" and skips that slot.
    /// </summary>
    private Transform muzzleParentTransform;
    private Transform BarrelParentTransform;
    private Transform GunStockParentTransform;
    private Transform SightParentTransform;
    private Transform magazineParentTransform;

    /// <summary>
    /// Main camera captured in Start; all camera tweens target it, so camera methods called before
    /// Start would have no object to move.
    /// </summary>
    private GameObject cameraObject;
    public GameObject CurrentShowWeapon
    {
        get
        {
            return mCurrentShowWeapon;
        }
    }

    /// <summary>
    /// Name from the base table data, or an empty string while no weapon data has been set.
    /// </summary>
    public string CurrentShowWeaponName
    {
        get
        {
            if (mWeaponTableData != null)
            {
                return mWeaponTableData.BaseData.tableName;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// OnSmoothStart fires on a release over the weapon in WAIT_STATE; OnSmoothEnd fires in
    /// SHOW_STATE when the release is within 20 pixels of the press.
    /// </summary>
    public System.Action OnSmoothStart;
    public System.Action OnSmoothEnd;

    void Start()
    {  
        cameraObject = Camera.mainCamera.gameObject;
    }
    /// <summary>
    /// Upgrade id now fitted on each mount; 0 after creation or reset. UpdatePart only rebuilds a
    /// slot when the new id differs from the stored one.
    /// </summary>
    int muzzleLevel = 0;
    int sightLevel = 0;
    int magazineLevel = 0;
    /// <summary>
    /// Original parts taken off the muzzle, magazine and sight mounts the first time an upgrade is
    /// fitted with animation; they are kept inactive and unparented so they can be put back when an
    /// id has no upgrade data, and they are destroyed together with the weapon.
    /// </summary>
    GameObject tempGameObjectOne;
    GameObject tempGameObjectTwo;
    GameObject tempGameObjectThird;
    private LookWeaponState currentState = LookWeaponState.NULL;

    /// <summary>
    /// Searches the whole hierarchy, root included, and returns the first GameObject whose name
    /// compares equal to name, or null when none matches.
    /// </summary>
    private GameObject FindChildGameObject(GameObject gameObject, string name)
    {
        Transform[] componentsInChildren;
        componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
        int i = 0;
        for (i = 0; i < componentsInChildren.Length; i++)
        {
            if (componentsInChildren[i].gameObject.name.CompareTo(name) == 0)
            {
                return componentsInChildren[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Destroys every descendant but keeps the parent itself; Unity destroys objects at the end of
    /// the frame, so the children still count in childCount until then.
    /// </summary>
    private void DestoryChild(GameObject parentObject)
    {
        if (parentObject != null)
        {
            Transform[] componentsInChildren;
            componentsInChildren = parentObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].gameObject != parentObject)
                {
                    Destroy(componentsInChildren[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Needs mCurrentShowWeapon to be set; each of the five named mounts falls back to the weapon
    /// root with a warning when it is missing. The barrel and gun stock mounts are only used to
    /// place the camera.
    /// </summary>
    public void UpdateWeaponPartTransfrom()
    {
        GameObject parentObject;
        parentObject = FindChildGameObject(mCurrentShowWeapon, "muzzleParent");
        if (parentObject == null)
        {
            Debug.LogWarning("Weapon muzzle Position null!!!!");
            muzzleParentTransform = mCurrentShowWeapon.transform;
        }
        else
        {
            muzzleParentTransform = parentObject.transform;
        }

        parentObject = FindChildGameObject(mCurrentShowWeapon, "sightParent");
        if (parentObject == null)
        {
            Debug.LogWarning("Weapon sight Position null!!!!");
            SightParentTransform = mCurrentShowWeapon.transform;
        }
        else
        {
            SightParentTransform = parentObject.transform;
        }

        parentObject = FindChildGameObject(mCurrentShowWeapon, "magazineParent");
        if (parentObject == null)
        {
            Debug.LogWarning("Weapon magazine Position null!!!!");
            magazineParentTransform = mCurrentShowWeapon.transform;
        }
        else
        {
            magazineParentTransform = parentObject.transform;
        }

        parentObject = FindChildGameObject(mCurrentShowWeapon, "barrelParent");
        if (parentObject == null)
        {
            Debug.LogWarning("Weapon muzzle Position null!!!!");
            BarrelParentTransform = mCurrentShowWeapon.transform;
        }
        else
        {
            BarrelParentTransform = parentObject.transform;
        }

        parentObject = FindChildGameObject(mCurrentShowWeapon, "gunStockParent");
        if (parentObject == null)
        {
            Debug.LogWarning("Weapon magazine Position null!!!!");
            GunStockParentTransform = mCurrentShowWeapon.transform;
        }
        else
        {
            GunStockParentTransform = parentObject.transform;
        }
    }

    /// <summary>
    /// Create without part animations.
    /// </summary>
    public void CreateWeapon(WeaponTableData weaponTableData, Vector3 position, Vector3 angle, float scale)
    {
        CreateWeapon(weaponTableData, position, angle, scale, false);
    }

    /// <summary>
    /// Activates or deactivates the whole model hierarchy; does nothing when no weapon is shown.
    /// </summary>
    public void SetWeaponActive(bool isActive)
    {
        if (mCurrentShowWeapon != null)
        {
            mCurrentShowWeapon.SetActiveRecursively(isActive);
        }
    }

    /// <summary>
    /// Same build-or-reuse steps as the five-argument CreateWeapon, but the camera is left where it
    /// is and parts are swapped without animation.
    /// </summary>
    public void OnlyCreateWeapon(WeaponTableData weaponTableData, Vector3 position, Vector3 angle, float scale)
    {
        weaponPosition = position;
        mWeaponTableData = weaponTableData;
        // Rebuild only when a different weapon is requested. For example, showing A and then A
        // again reuses the instance and only moves it; showing B next destroys A and its stashed
        // parts and resets the levels to 0, so every upgrade is fitted again.
        if (mCurrentShowWeapon != null && mPreShowWeaponName != weaponTableData.CurrentData.tableName)
        {
            Destroy(mCurrentShowWeapon);
            if (tempGameObjectOne != null)
            {
                Destroy(tempGameObjectOne);
            }
            if (tempGameObjectTwo != null)
            {
                Destroy(tempGameObjectTwo);
            }
            if (tempGameObjectThird != null)
            {
                Destroy(tempGameObjectThird);
            }
            tempGameObjectOne = null;
            tempGameObjectTwo = null;
            tempGameObjectThird = null;
            mPreShowWeaponName = weaponTableData.CurrentData.tableName;
            mCurrentShowWeapon = null;
            muzzleLevel = 0;
            sightLevel = 0;
            magazineLevel = 0;
        }
        // New instance from the asset that WeaponFactroy loads for the weapon's weaponName, placed
        // at position and rotation at once.
        if (mCurrentShowWeapon == null)
        {
            string strName = mWeaponTableData.CurrentData.weaponName;
            GameObject go = WeaponFactroy.Instance.LoadAsset(strName);
            mCurrentShowWeapon = Instantiate(go, position, Quaternion.Euler(angle)) as GameObject;
        }
        else
        {
            mCurrentShowWeapon.transform.position = position;
            mCurrentShowWeapon.transform.eulerAngles = angle;
        }
        // Also set here so the first creation, which skips the rebuild branch, records the name.
        mPreShowWeaponName = weaponTableData.CurrentData.tableName;
        mCurrentShowWeapon.transform.localScale = new Vector3(scale, scale, scale);
        mCurrentShowWeapon.SetActiveRecursively(true);
        // Mounts must be looked up before UpdatePart, which checks each mount against the root
        // transform.
        UpdateWeaponPartTransfrom();
        UpdatePart(weaponTableData.CurrentData.tableName, false);
    }


    /// <summary>
    /// Builds or reuses the model, frames it with the camera, then fits upgrade parts, with
    /// slide-in animations when isPlay is true.
    /// </summary>
    public void CreateWeapon(WeaponTableData weaponTableData, Vector3 position, Vector3 angle, float scale, bool isPlay)
    {
        weaponPosition = position;
        mWeaponTableData = weaponTableData;
        if (mCurrentShowWeapon != null && mPreShowWeaponName != weaponTableData.CurrentData.tableName)
        {
            Destroy(mCurrentShowWeapon);
            if (tempGameObjectOne != null)
            {
                Destroy(tempGameObjectOne);
            }
            if (tempGameObjectTwo != null)
            {
                Destroy(tempGameObjectTwo);
            }
            if (tempGameObjectThird != null)
            {
                Destroy(tempGameObjectThird);
            }
            tempGameObjectOne = null;
            tempGameObjectTwo = null;
            tempGameObjectThird = null;
            mPreShowWeaponName = weaponTableData.CurrentData.tableName;
            mCurrentShowWeapon = null;
            muzzleLevel = 0;
            sightLevel = 0;
            magazineLevel = 0;
        }
        if (mCurrentShowWeapon == null)
        {
            string strName = mWeaponTableData.CurrentData.weaponName;
            GameObject go = WeaponFactroy.Instance.LoadAsset(strName);
            mCurrentShowWeapon = Instantiate(go, position, Quaternion.Euler(angle)) as GameObject;
        }
        else
        {
            mCurrentShowWeapon.transform.position = position;
            mCurrentShowWeapon.transform.eulerAngles = angle;
        }
        mPreShowWeaponName = weaponTableData.CurrentData.tableName;
        mCurrentShowWeapon.transform.localScale = new Vector3(scale, scale, scale);
        mCurrentShowWeapon.SetActiveRecursively(true);
        UpdateWeaponPartTransfrom();
        // Runs after scaling and activation because it reads the collider bounds, which grow with
        // the scale.
        AdjustCameraPosition(mCurrentShowWeapon, weaponLookDir, position, cameraAngel);
        UpdatePart(weaponTableData.CurrentData.tableName, isPlay);
    }

    /// <summary>
    /// Reads the player's packed upgrade state for this weapon and fits the parts it describes.
    /// </summary>
    public void UpdatePart(string name, bool isPlay)
    {
        long state = PlayerDataManager.GetWeaponState(name);
        UpdatePart(state, isPlay);
    }

    /// <summary>
    /// Handles slots 5 (muzzle), 3 (magazine) and 2 (sight) the same way. A slot changes only when
    /// its id changed, a real mount was found and the weapon has that part. With data, it loads
    /// "WeaponUpdate/" plus the part name, clears the mount and parents the new part at the mount
    /// origin. Without data, it clears the mount and puts back the stashed original part, if there
    /// is one.
    /// </summary>
    public void UpdatePart(long state, bool isPlay)
    {
        // One table is reused for every tween and cleared before each use.
        Hashtable ht = new Hashtable();
        int muzzleId = PlayerDataManager.GetUpgrade(state, 5);
        WeaponData weaponData = mWeaponTableData.GetUpdateWeaponData(5, muzzleId);
        bool isExistMuzzle = mWeaponTableData.GetUpdatePartState(5);
        if (muzzleLevel != muzzleId && muzzleParentTransform != null && muzzleParentTransform != mCurrentShowWeapon.transform && isExistMuzzle)
        {
            if (weaponData != null)
            {
                string strMuzzle = "WeaponUpdate/" + weaponData.weaponName;
                GameObject muzzlePrefab = Instantiate(Resources.Load(strMuzzle)) as GameObject;
                // The original part is stashed only on the first animated upgrade; without isPlay,
                // DestoryChild removes it for good and later null data has nothing to restore.
                if (muzzleLevel == 0 && muzzleParentTransform.childCount > 0 && isPlay)
                {
                    tempGameObjectOne = muzzleParentTransform.GetChild(0).gameObject;
                    tempGameObjectOne.SetActiveRecursively(false);
                    // Unparented so the DestoryChild call below does not remove it.
                    tempGameObjectOne.transform.parent = null;
                }
                DestoryChild(muzzleParentTransform.gameObject);
                muzzlePrefab.transform.parent = muzzleParentTransform;
                muzzlePrefab.transform.localPosition = Vector3.zero;
                muzzlePrefab.transform.localEulerAngles = Vector3.zero;
                // Muzzle scale comes from the upgrade data; the magazine and sight use unit scale.
                muzzlePrefab.transform.localScale = weaponData.muzzleScale;
                if (isPlay)
                {
                    // Starts 0.2 units along the mount's local z and slides to the mount origin
                    // over 0.6 seconds.
                    muzzlePrefab.transform.localPosition = new Vector3(0, 0, 0.2f);
                    ht.Clear();
                    ht.Add("time", 0.6f);
                    ht.Add("islocal", true);
                    ht.Add("position", Vector3.zero);
                    iTween.MoveTo(muzzlePrefab, ht);
                }
            }
            else
            {
                // No data for this id: remove the fitted upgrade and reattach the original part
                // with a reset local transform.
                DestoryChild(muzzleParentTransform.gameObject);
                if (tempGameObjectOne != null)
                {
                    tempGameObjectOne.transform.parent = muzzleParentTransform;
                    tempGameObjectOne.transform.localPosition = Vector3.zero;
                    tempGameObjectOne.transform.localEulerAngles = Vector3.zero;
                    tempGameObjectOne.transform.localScale = Vector3.one;
                    tempGameObjectOne.SetActiveRecursively(true);
                    if (isPlay)
                    {
                        tempGameObjectOne.transform.localPosition = new Vector3(0, 0, 0.2f);
                        ht.Clear();
                        ht.Add("time", 0.6f);
                        ht.Add("islocal", true);
                        ht.Add("position", Vector3.zero);
                        iTween.MoveTo(tempGameObjectOne, ht);
                    }
                }
            }
            // Recorded even when nothing was restored, so the same id will not be processed again.
            muzzleLevel = muzzleId;
        }
        int magazineId = PlayerDataManager.GetUpgrade(state, 3);
        weaponData = mWeaponTableData.GetUpdateWeaponData(3, magazineId);
        bool isExistMagazine = mWeaponTableData.GetUpdatePartState(3);
        // Same pattern as the muzzle, for slot 3.
        if (magazineLevel != magazineId && magazineParentTransform != null && magazineParentTransform != mCurrentShowWeapon.transform && isExistMagazine)
        {
            if (weaponData != null)
            {
                string strMagazine = "WeaponUpdate/" + weaponData.weaponName;
                GameObject magazinePrefab = Instantiate(Resources.Load(strMagazine)) as GameObject;
                if (magazineLevel == 0 && isPlay && magazineParentTransform.childCount > 0)
                {
                    tempGameObjectTwo = magazineParentTransform.GetChild(0).gameObject;
                    tempGameObjectTwo.SetActiveRecursively(false);
                    tempGameObjectTwo.transform.parent = null;
                }
                DestoryChild(magazineParentTransform.gameObject);
                magazinePrefab.transform.parent = magazineParentTransform;
                magazinePrefab.transform.localPosition = Vector3.zero;
                magazinePrefab.transform.localEulerAngles = Vector3.zero;
                magazinePrefab.transform.localScale = Vector3.one;
                if (isPlay)
                {
                    // The magazine slides up from 0.2 units below the mount.
                    magazinePrefab.transform.localPosition = new Vector3(0, -0.2f, 0);
                    ht.Clear();
                    ht.Add("time", 0.6f);
                    ht.Add("islocal", true);
                    ht.Add("position", Vector3.zero);
                    iTween.MoveTo(magazinePrefab, ht);
                }
            }
            else
            {
                // Restores the stashed original magazine, as in the muzzle branch.
                DestoryChild(magazineParentTransform.gameObject);
                if (tempGameObjectTwo != null)
                {
                    tempGameObjectTwo.transform.parent = magazineParentTransform;
                    tempGameObjectTwo.transform.localPosition = Vector3.zero;
                    tempGameObjectTwo.transform.localEulerAngles = Vector3.zero;
                    tempGameObjectTwo.transform.localScale = Vector3.one;
                    tempGameObjectTwo.SetActiveRecursively(true);
                    if (isPlay)
                    {
                        tempGameObjectTwo.transform.localPosition = new Vector3(0, -0.2f, 0);
                        ht.Clear();
                        ht.Add("time", 0.6f);
                        ht.Add("islocal", true);
                        ht.Add("position", Vector3.zero);
                        iTween.MoveTo(tempGameObjectTwo, ht);
                    }
                }
            }
            magazineLevel = magazineId;
        }
        // Sight slot 2; se holds the upgrade id.
        int se = PlayerDataManager.GetUpgrade(state, 2);
        weaponData = mWeaponTableData.GetUpdateWeaponData(2, se);
        bool isExistSight = mWeaponTableData.GetUpdatePartState(2);
        if (sightLevel != se && SightParentTransform != null && SightParentTransform != mCurrentShowWeapon.transform && isExistSight)
        {
            if (weaponData != null)
            {
                string se2 = "WeaponUpdate/" + weaponData.weaponName;
                GameObject go = Instantiate(Resources.Load(se2)) as GameObject;
                if (sightLevel == 0 && isPlay && SightParentTransform.childCount > 0)
                {
                    tempGameObjectThird = SightParentTransform.GetChild(0).gameObject;
                    tempGameObjectThird.SetActiveRecursively(false);
                    tempGameObjectThird.transform.parent = null;
                }
                DestoryChild(SightParentTransform.gameObject);
                go.transform.parent = SightParentTransform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                if (isPlay)
                {
                    // The sight drops in from 0.2 units above the mount.
                    go.transform.localPosition = new Vector3(0, 0.2f, 0);
                    ht.Clear();
                    ht.Add("time", 0.6f);
                    ht.Add("islocal", true);
                    ht.Add("position", Vector3.zero);
                    iTween.MoveTo(go, ht);
                }
            }
            else
            {
                // Restores the stashed original sight, as in the muzzle branch.
                DestoryChild(SightParentTransform.gameObject);
                if (tempGameObjectThird != null)
                {
                    tempGameObjectThird.transform.parent = SightParentTransform;
                    tempGameObjectThird.transform.localPosition = Vector3.zero;
                    tempGameObjectThird.transform.localEulerAngles = Vector3.zero;
                    tempGameObjectThird.transform.localScale = Vector3.one;
                    tempGameObjectThird.SetActiveRecursively(true);
                    if (isPlay)
                    {
                        tempGameObjectThird.transform.localPosition = new Vector3(0, 0.2f, 0);
                        ht.Clear();
                        ht.Add("time", 0.6f);
                        ht.Add("islocal", true);
                        ht.Add("position", Vector3.zero);
                        iTween.MoveTo(tempGameObjectThird, ht);
                    }
                }
            }
            sightLevel = se;
        }
    }

    /// <summary>
    /// World position of a mount for a part type: 0 and 3 give the magazine mount, 1 the gun stock,
    /// 2 the sight, 5 the barrel, and every other value gives the stored weapon position. The
    /// mounts must already be set by a create call.
    /// </summary>
    public Vector3 GetWeaponBodyPosition(int type)
    {
        Vector3 tempV = weaponPosition;
        switch (type)
        {
            case 0:
                tempV = magazineParentTransform.position;
                break;

            case 1:
                tempV = GunStockParentTransform.position;
                break;

            case 2:
                tempV = SightParentTransform.position;
                break;
            case 3:
                tempV = magazineParentTransform.position;
                break;

            case 4:
                break;

            case 5:
                tempV = BarrelParentTransform.position;
                break;

            case 6:
                break;

            case 7:
                break;

            case 8:
                break;

            case 9:
                break;

            default:
                break;
        }
        return tempV;
    }
    /// <summary>
    /// Camera target = weaponPosition + weaponLookDir − currentAdjust + (mount position − weapon
    /// root position). For example, with the weapon at the origin, no adjust and the sight mount at
    /// (0.1, 0.05, 0), type 2 gives (−1.024, 0.6122, −0.23). This reuses the framing offset from
    /// the last AdjustCameraPosition.
    /// </summary>
    public void MoveWeaponPartPosition(int type)
    {
        Vector3 tempV = weaponPosition + weaponLookDir;
        tempV = tempV - currentAdjust;
        switch (type)
        {
            case 0:
                tempV += magazineParentTransform.position - mCurrentShowWeapon.transform.position;
                break;

            case 1:
                tempV += GunStockParentTransform.position - mCurrentShowWeapon.transform.position;
                break;

            case 2:
                tempV += SightParentTransform.position - mCurrentShowWeapon.transform.position;
                break;
            case 3:
                tempV += magazineParentTransform.position - mCurrentShowWeapon.transform.position;
                break;

            case 4:
                break;

            case 5:
                tempV += BarrelParentTransform.position - mCurrentShowWeapon.transform.position;
                break;

            case 6:
                break;

            case 7:
                break;

            case 8:
                break;

            case 9:
                break;

            default:
                break;
        }

        // Stops the running camera tweens so the new move and rotate do not compete with an
        // earlier one.
        iTween.Stop(cameraObject);
        Hashtable ht = new Hashtable();
        ht.Add("position", tempV);
        ht.Add("time", 1f);
        ht.Add("rotation", cameraAngel);
        ht.Add("easeType", iTween.EaseType.easeOutQuad);
        iTween.MoveTo(cameraObject, ht);
        // The same table feeds both tweens; MoveTo uses its position and RotateTo its rotation,
        // both over 1 second.
        iTween.RotateTo(cameraObject, ht);
    }

    public void StopCameraTween()
    {
        iTween.Stop(cameraObject);
    }

    /// <summary>
    /// Target = weaponPosition + dir, then pulled toward or pushed away from the weapon based on
    /// the collider's largest extent. Example: 1920×1080 gives an aspect of 1.778, divided by 1.67
    /// is 1.065, so baseSize is 1.384. An extent of 0.9 gives adjust 0.35 (camera 0.35 units
    /// closer); an extent of 2.0 gives −0.445 (farther). Without a collider, currentAdjust keeps
    /// its previous value.
    /// </summary>
    public void AdjustCameraPosition(GameObject weaponObject, Vector3 dir, Vector3 weaponPosition, Vector3 angel)
    {
        float size = 0;
        Collider bodyCollider = weaponObject.GetComponent<Collider>();
        Vector3 tempSizeV = Vector3.zero;

        Vector3 tempV = weaponPosition + dir;
        if (bodyCollider != null)
        {
            Vector3 bodyColliderV = bodyCollider.bounds.size;
            // size ends up as the largest of the three bounds dimensions.
            size = bodyColliderV.y;
            if (bodyColliderV.x > bodyColliderV.y)
            {
                size = bodyColliderV.x;
            }
            if (size < bodyColliderV.z)
            {
                size = bodyColliderV.z;
            }
            // Float casts avoid integer division of the screen size.
            float ratio = (float)Screen.width / (float)Screen.height;
            ratio = Mathf.Clamp(ratio / 1.67f, 0.6f, 1.6f);

            float baseSize = (1.3f) * ratio;

            size = baseSize - size;

            float adjust = size / baseSize;
            // Because dir is normalized, the camera moves at most one world unit either way.
            adjust = Mathf.Clamp(adjust, -1, 1f);
            tempV = tempV - (adjust) * dir.normalized;
            currentAdjust = (adjust) * dir.normalized;
        }

        Hashtable ht = new Hashtable();
        ht.Add("position", tempV);
        ht.Add("time", 0.6f);
        ht.Add("rotation", angel);
        ht.Add("easeType", iTween.EaseType.easeOutQuad);
        iTween.MoveTo(cameraObject, ht);
        iTween.RotateTo(cameraObject, ht);
    }

    /// <summary>
    /// Does nothing when no weapon is shown. Resetting the levels to 0 makes the next UpdatePart
    /// fit every upgrade again.
    /// </summary>
    public void DestroyWeapon()
    {
        if (mCurrentShowWeapon != null)
        {
            Destroy(mCurrentShowWeapon);
            if (tempGameObjectOne != null)
            {
                Destroy(tempGameObjectOne);
            }
            if (tempGameObjectTwo != null)
            {
                Destroy(tempGameObjectTwo);
            }
            if (tempGameObjectThird != null)
            {
                Destroy(tempGameObjectThird);
            }
            tempGameObjectOne = null;
            tempGameObjectTwo = null;
            tempGameObjectThird = null;
            mCurrentShowWeapon = null;
            sightLevel = 0;
            muzzleLevel = 0;
            magazineLevel = 0;
        }
    }

    #region Utils
    /// <summary>
    /// Entering WAIT_STATE drops a press tracked by Click3DEvent, so a release does not fire a
    /// callback for a press from the other state.
    /// </summary>
    public void SetSmooth(LookWeaponState state)
    {
        currentState = state;
        if (state == LookWeaponState.WAIT_STATE)
        {
            fingerId1 = -1;
        }
    }
    /// <summary>
    /// Current Euler angles applied to the model by UpdateFinger; the target values are set by drag
    /// input and eased toward.
    /// </summary>
    float yaw = 0.0f;
    float pitch = 0.0f;
    float roll = 0.0f;

    float targetYaw = 0;
    float targetPitch = 0;
    /// <summary>
    /// Seeds current and target angles from angels so the model does not jump, stores orginPitch as
    /// the center of the ±25 pitch limit, resets drag tracking, moves the camera to the inspection
    /// framing, tweens the weapon to pos over 0.6 s and enters SHOW_STATE.
    /// </summary>
    public void InitSmoothFinger(Vector3 pos, Vector3 angels)
    {
        yaw = targetYaw = angels.y;
        orginPitch = pitch = targetPitch = angels.x;
        roll = angels.z;
        fingerId = -1;
        preTouch = Vector2.zero;
        AdjustCameraPosition(mCurrentShowWeapon, showWeaponLookDir, pos, cameraAngel);
        Hashtable ht = new Hashtable();        
        ht.Add("position", pos);
        ht.Add("time", 0.6f);
        ht.Add("rotation", angels);
        ht.Add("easeType", iTween.EaseType.easeOutQuad);
        iTween.MoveTo(mCurrentShowWeapon, ht);
        iTween.RotateTo(mCurrentShowWeapon, ht);
        currentState = LookWeaponState.SHOW_STATE;

    }

    /// <summary>
    /// Returns the camera to the normal framing around pos.
    /// </summary>
    public void AdjustCamera(Vector3 pos)
    {
        AdjustCameraPosition(mCurrentShowWeapon, weaponLookDir, pos, cameraAngel);
    }    

    /// <summary>
    /// Leaves inspection: drag rotation stops, the camera goes back to normal framing and the
    /// weapon tweens to pos and angels.
    /// </summary>
    public void StopSmooth(Vector3 pos, Vector3 angels)
    {
        currentState = LookWeaponState.WAIT_STATE;
        AdjustCameraPosition(mCurrentShowWeapon, weaponLookDir, pos, cameraAngel);
        Hashtable ht = new Hashtable();        
        ht.Add("position", pos);
        ht.Add("time", 0.6f);
        ht.Add("rotation", angels);
        ht.Add("easeType", iTween.EaseType.easeOutQuad);
		iTween.MoveTo(mCurrentShowWeapon, ht);
        iTween.RotateTo(mCurrentShowWeapon, ht);
    }
    private float yawSensitivity = .5f;
    private float pitchSensitivity = .5f;
    /// <summary>
    /// Lerp factor per second. At 60 fps it is about 10/60 ≈ 0.17, so each frame closes about 17%
    /// of the remaining angle.
    /// </summary>
    public float smoothOrbitSpeed = 10f;

    /// <summary>
    /// Yaw uses a plain Lerp, so it does not wrap; pitch uses LerpAngle, which takes the shortest
    /// way across 360°. The result is written to the model's local rotation every frame in
    /// SHOW_STATE.
    /// </summary>
    public void UpdateFinger()
    {
        float fYaw = Mathf.Lerp(yaw, targetYaw, Time.deltaTime * smoothOrbitSpeed);
        float fPitch = Mathf.LerpAngle(pitch, targetPitch, Time.deltaTime * smoothOrbitSpeed);

        yaw = fYaw;
        pitch = fPitch;

        if (mCurrentShowWeapon != null)
        {
            mCurrentShowWeapon.transform.localRotation = Quaternion.Euler(pitch, yaw, roll);
        }
    }

    /// <summary>
    /// 拖动手指交互
    /// </summary>
    int fingerId = -1;
    /// <summary>
    /// fingerId is the touch driving rotation (−1 when none); on desktop, preTouch at Vector2.zero
    /// marks "no press".
    /// </summary>
    Vector3 dir = Vector3.zero;
    Vector2 startTouch = Vector2.zero;
    Vector2 preTouch = Vector2.zero;
    Vector2 delta = Vector2.zero;
    float orginPitch;
    /// <summary>
    /// Android reads touches; other platforms read the left mouse button. Horizontal drag lowers
    /// targetYaw. The sign of the pitch change depends on whether the model's forward faces world
    /// forward and on which side of the model's screen position the pointer is, so dragging turns
    /// the model around its pivot.
    /// </summary>
    void SetTouchEvent()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                Touch[] myTouches = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Touches the UI has used are ignored, so dragging over UI does not rotate the
                    // model.
                    if (!UICamera.UseTouch(myTouches[i].fingerId))
                    {
                        if (fingerId == -1)
                        {
                            fingerId = myTouches[i].fingerId;
                            preTouch = myTouches[i].position;
                            startTouch = preTouch;
                            // Targets restart from the current angles so a new drag continues from
                            // where the model is.
                            targetYaw = yaw;
                            targetPitch = pitch;

                        }
                        else if (fingerId == myTouches[i].fingerId)
                        {
                            delta = myTouches[i].position - preTouch;

                            preTouch = myTouches[i].position;

                            targetYaw -= delta.x * MyGlobalDefine.GetScreenScaleRec().x * yawSensitivity;

                            float projectionV = Vector3.Dot(Vector3.forward, mCurrentShowWeapon.transform.forward);
                            float projectionV2 = Vector3.Dot(Vector3.forward, mCurrentShowWeapon.transform.right);
                            if (projectionV > 0)
                            {
                                if (cameraObject.camera.WorldToScreenPoint(mCurrentShowWeapon.transform.position).x < myTouches[i].position.x)
                                {
                                    targetPitch += delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity ;
                                }
                                else
                                {
                                    targetPitch -= delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity ;
                                }
                            }
                            else
                            {
                                if (cameraObject.camera.WorldToScreenPoint(mCurrentShowWeapon.transform.position).x < myTouches[i].position.x)
                                {
                                    targetPitch -= delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity ;
                                }
                                else
                                {
                                    targetPitch += delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity ;
                                }
                            }


                            // Keeps pitch within 25° of the start; for example, orginPitch 10
                            // allows −15 to 35.
                            targetPitch = Mathf.Clamp(targetPitch, orginPitch - 25, orginPitch + 25);
                            // The last event's delta is still applied before the finger is
                            // released.
                            if (myTouches[i].phase == TouchPhase.Ended || myTouches[i].phase == TouchPhase.Canceled)
                            {
                                fingerId = -1;
                                preTouch = Vector2.zero;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no touches, tracking resets so the next touch starts a new drag.
                fingerId = -1;
                preTouch = Vector2.zero;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // First frame of a press only records the start point and syncs the targets.
                if (preTouch == Vector2.zero)
                {
                    preTouch = Input.mousePosition;
                    startTouch = preTouch;
                    targetYaw = yaw;
                    targetPitch = pitch;
                }
                else
                {
                    delta = (Vector2)Input.mousePosition - preTouch;

                    targetYaw -= delta.x * MyGlobalDefine.GetScreenScaleRec().x * yawSensitivity;

                    float projectionV = Vector3.Dot(Vector3.forward, mCurrentShowWeapon.transform.forward);
                    float projectionV2 = Vector3.Dot(Vector3.forward, mCurrentShowWeapon.transform.right);
                    if (projectionV > 0)
                    {
                        if (cameraObject.camera.WorldToScreenPoint(mCurrentShowWeapon.transform.position).x < Input.mousePosition.x)
                        {
                            targetPitch += delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity;
                        }
                        else
                        {
                            targetPitch -= delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity;
                        }
                    }
                    else
                    {
                        if (cameraObject.camera.WorldToScreenPoint(mCurrentShowWeapon.transform.position).x < Input.mousePosition.x)
                        {
                            targetPitch -= delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity;
                        }
                        else
                        {
                            targetPitch += delta.y * MyGlobalDefine.GetScreenScaleRec().y * pitchSensitivity;
                        }
                    }

                    // Same ±25° pitch limit as on touch.
                    targetPitch = Mathf.Clamp(targetPitch, orginPitch-25, orginPitch+25);                    
                    preTouch = Input.mousePosition;
                }
            }

            // Releasing the button resets the marker so the next press starts a new drag.
            if (Input.GetMouseButtonUp(0))
            {
                preTouch = Vector2.zero;
            }
        }
    }
    #endregion

    /// <summary>
    /// Input runs first so this frame's drag already feeds the smoothing.
    /// </summary>
    private void ShowWeapon()
    {
        SetTouchEvent();
        UpdateFinger();
    }

    /// <summary>
    /// Ray length is the camera's clip range; mask 8192 is bit 13, the same layer isClickGameObject
    /// checks.
    /// </summary>
    bool Raycast(Camera camera, Vector3 inpos, out RaycastHit hit)
    {
        Ray ray = camera.ScreenPointToRay(inpos);
        if (Physics.Raycast(ray, out hit, camera.farClipPlane - camera.nearClipPlane, 8192))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the collider that was hit is on layer 13, using the main camera.
    /// </summary>
    bool isClickGameObject(Vector3 inpos)
    {
        RaycastHit hit=new RaycastHit();
        int weaponShowLayer = 13;
        if (Raycast(Camera.mainCamera, inpos, out hit))
        {
            if (hit.collider.gameObject.layer == weaponShowLayer)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Press tracking for taps: the touch id on Android, 1 for a mouse press, −1 when none.
    /// </summary>
    int fingerId1 = -1;
    Vector2 preTouch1 = Vector2.zero;
    /// <summary>
    /// isReturn is true in SHOW_STATE. A press counts only when the UI camera hit nothing and the
    /// ray hits the weapon; a release over the weapon then fires OnSmoothEnd if it moved under 20
    /// px (squared 400), or OnSmoothStart in WAIT_STATE whatever the distance.
    /// </summary>
    private void Click3DEvent(bool isReturn)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (UICamera.lastHit.collider == null)
                {
                    if (isClickGameObject(Input.mousePosition))
                    {
                        preTouch1 = Input.mousePosition;
                        fingerId1 = 1;
                    }
                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                if (isClickGameObject(Input.mousePosition) && fingerId1 == 1)
                {
                    if (isReturn)
                    {
                        if (Vector2.SqrMagnitude(preTouch1 - (Vector2)(Input.mousePosition)) < 20 * 20)
                        {
                            if (OnSmoothEnd != null)
                            {
                                OnSmoothEnd();
                            }
                        }
                    }
                    else
                    {
                        if (OnSmoothStart != null)
                        {
                            OnSmoothStart();
                        }
                    }
                }
                // Every mouse release clears the press, hit or not.
                fingerId1 = -1;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                Touch[] myTouches = Input.touches;
                for (int i = 0; i < myTouches.Length; i++)
                {
                    // Only new touches not used by the UI can start a tap, and only while no other
                    // tap is tracked.
                    if (myTouches[i].phase == TouchPhase.Began && !UICamera.UseTouch(myTouches[i].fingerId))
                    {
                        if (fingerId1 == -1 && isClickGameObject(myTouches[i].position))
                        {
                            fingerId1 = myTouches[i].fingerId;
                            preTouch1 = myTouches[i].position;
                        }
                    }
                    if (myTouches[i].phase == TouchPhase.Ended || myTouches[i].phase == TouchPhase.Canceled)
                    {
                        if (myTouches[i].fingerId == fingerId1)
                        {
                            if (isClickGameObject(myTouches[i].position))
                            {
                                if (isReturn)
                                {
                                    if (Vector2.SqrMagnitude(preTouch1 - myTouches[i].position) < 20 * 20)
                                    {
                                        if (OnSmoothEnd != null)
                                        {
                                            OnSmoothEnd();
                                        }
                                    }
                                }
                                else
                                {
                                    if (OnSmoothStart != null)
                                    {
                                        OnSmoothStart();
                                    }
                                }
                            }
                            // The tracked finger is released even when it ends off the weapon.
                            fingerId1 = -1;
                        }
                    }
                }
            }
            else
            {
                fingerId1 = -1;
                // Also clears the drag marker when all touches are gone.
                preTouch = Vector2.zero;
            }
        }

    }

    /// <summary>
    /// NULL ignores input; SHOW_STATE handles drag and end-tap, WAIT_STATE only the start-tap.
    /// </summary>
    void Update()
    {
        if (currentState != LookWeaponState.NULL)
        {
            if (currentState == LookWeaponState.SHOW_STATE)
            {
                ShowWeapon();
                // Drag and tap run in the same frame; the 20-pixel limit keeps a drag from
                // counting as an end tap.
                Click3DEvent(true);
            }
            else
            {
                Click3DEvent(false);
            }
        }
    }
}
