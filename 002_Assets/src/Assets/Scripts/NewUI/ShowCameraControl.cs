/*
 * Moves the camera object this component sits on along a CameraPath, with the position on the path
 * held in mPathT from 0 to 1. StartLookScence finds the path, places the camera and resets the
 * input state. When moving is enabled, Update turns touch or mouse drags into targetPathT, and
 * LateUpdate then advances mPathT by mMoveState and places and rotates the transform from the
 * path. States 0 and 1 sweep up and down automatically and state 3 follows a drag. preState
 * records which sweep to resume when the drag ends. SetWeaponStore can also snap the transform to
 * a fixed pose.
 */
using UnityEngine;

public class ShowCameraControl : SingletonUnity<ShowCameraControl> {
    /// <summary>
    /// Combined with num2, this gives the sweep rate in path units per second.
    /// </summary>
    private float mPathVel = 0.5f;
    /// <summary>
    /// Starts at the middle of the path, and StartLookScence does not reset it, so each later start
    /// continues from wherever the camera last stopped.
    /// </summary>
    private float mPathT = 0.5f;
    private CameraPath mCameraPath;
    private float mSpeed = 1f;
    private Transform mCameraTransform;
    /// <summary>
    /// Set to mSpeed / PathLength, which converts a speed in world units into path units. For
    /// example, a path of length 10 gives 0.1.
    /// </summary>
    private float num2;
    private int mMoveState;
    private float targetPathT;
    /// <summary>
    /// A value of zero marks "no drag in progress" for the mouse branch, so the first held frame
    /// only records the position.
    /// </summary>
    private Vector2 preTouch = Vector2.zero;
    /// <summary>
    /// The automatic state (0 or 1) that input returns to when a drag ends.
    /// </summary>
    private int preState = -1;
    /// <summary>
    /// A value of -1 means no finger is being tracked.
    /// </summary>
    private int fingerId = -1;
    private Vector2 delta;
    private bool moveCamera ;
    public FastBlur blurEffect;

    public GameObject weaponStoreObject;

    private Vector3 cameraPosition = new Vector3(0.816f, 1.61f, 2.97f);

	private Vector3 cameraAngel = new Vector3(29.8f, 90, 0);


    /// <summary>
    /// Places the camera at the current mPathT at once. It syncs targetPathT so a drag starts from
    /// there, and begins with the upward sweep. With isNeedMove false, Update and LateUpdate return
    /// early, so the camera stays where it was placed.
    /// </summary>
    public void StartLookScence(bool isNeedMove) {
        moveCamera = isNeedMove;
        InitCameraMove();
        UpdateLookConstraints(this.mPathT);
        this.targetPathT = this.mPathT;
        preState = 0;
        fingerId = -1;
        mMoveState = 0;
    }

    public void BlurLookScene(bool enable) {
        // At Low or below, the blur component is left as it is.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() > PerformanceManager.PerformanceLevel.Low) {
            blurEffect.enabled = enable;
        }
    }

    public void SetWeaponStore(bool enable) {
        if (weaponStoreObject != null) {
            // The store object is only switched above Lowest. The camera pose below is still
            // applied whenever enable is true, but only if weaponStoreObject is assigned.
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() > PerformanceManager.PerformanceLevel.Lowest) {
                if (weaponStoreObject.active != enable) {
                    weaponStoreObject.SetActiveRecursively(enable);
                }
            }

            if (enable) {
                transform.position = cameraPosition;
                transform.eulerAngles = cameraAngel;
            }
        }
    }

    /// <summary>
    /// Looks up "CameraNode" lazily. If the object or its CameraPath is missing, mCameraPath stays
    /// null, the lookup is retried on the next call, and UpdateLookConstraints does nothing until
    /// then. num2 is computed only once, when the path is found.
    /// </summary>
    private void InitCameraMove() {
        if (mCameraPath == null) {
            GameObject obj = GameObject.Find("CameraNode");
            if (obj != null) {
                this.mCameraPath = obj.GetComponent<CameraPath>();
                Debug.Log(this.mCameraPath);
                if (this.mCameraPath != null) {
                    this.mCameraPath.InitCurve(false);
                    num2 = mSpeed / this.mCameraPath.PathLength;
                }
            }
        }
        if (this.mCameraTransform == null) {
            this.mCameraTransform = this.transform;
        }
    }

    /// <summary>
    /// Converts horizontal drag into path movement. The first frame of a drag only captures the
    /// position and switches to manual state 3. Each later frame subtracts delta.x / DPI * 0.245
    /// from targetPathT and clamps it to 0..1. For example, at 160 DPI a 160-pixel drag to the
    /// right lowers the target by 0.245.
    /// </summary>
    void TouchEvent() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.touchCount > 0) {
                Touch[] touches = Input.touches;
                for (var i = 0; i < Input.touchCount; ++i) {
                    // Touches for which UICamera.UseTouch returns true are skipped, so only the
                    // first remaining finger steers the camera.
                    if (!UICamera.UseTouch(touches[i].fingerId)) {
                        if (fingerId == -1) {
                            fingerId = touches[i].fingerId;
                            preTouch = touches[i].position;
                            mMoveState = 3;
                        }
                        else {
                            if (fingerId == touches[i].fingerId) {
                                delta = touches[i].position - preTouch;
                                preTouch = touches[i].position;
                                this.targetPathT -= delta.x / MyGlobalDefine.GetScreenDPI() * 2.45f * 0.1f;
                                this.targetPathT = Mathf.Clamp01(targetPathT);

                                // The finger's last movement is applied before the end is handled,
                                // and then the automatic sweep resumes from preState.
                                if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled) {
                                    fingerId = -1;
                                    preTouch = Vector2.zero;
                                    mMoveState = preState;
                                }
                            }
                        }
                    }
                }
            }
            else {
                // With no touches at all, tracking is cleared and the sweep resumes.
                fingerId = -1;
                preTouch = Vector2.zero;
                mMoveState = preState;
            }
        }
        else {
            // On other platforms, the left mouse button acts as the single tracked finger.
            if (Input.GetMouseButton(0)) {
                if (preTouch == Vector2.zero) {
                    preTouch = Input.mousePosition;
                    mMoveState = 3;
                }
                else {
                    delta = (Vector2)Input.mousePosition - preTouch;
                    preTouch = Input.mousePosition;
                    this.targetPathT -= delta.x / MyGlobalDefine.GetScreenDPI() * 2.45f * 0.1f;
                    this.targetPathT = Mathf.Clamp01(targetPathT);
                }
            }


            if (Input.GetMouseButtonUp(0)) {
                preTouch = Vector2.zero;
                mMoveState = preState;
            }
        }
    }

    /// <summary>
    /// The parameter shadows the field. Callers pass the value to evaluate, and the path supplies
    /// both position and rotation for it.
    /// </summary>
    private void UpdateLookConstraints(float mPathT) {
        if (this.mCameraPath == null) {
            return;
        }
        Vector3 pos = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        this.mCameraPath.Evaluate(mPathT, ref pos, ref rotation);
        this.mCameraTransform.transform.position = pos;
        this.mCameraTransform.transform.rotation = rotation;
    }

    void Update() {
        if (!moveCamera) {
            return;
        }
        // Input runs in Update so LateUpdate reads this frame's targetPathT.
        TouchEvent();
    }

    void LateUpdate() {
        if (!moveCamera) {
            return;
        }

        switch (this.mMoveState) {
            case 0:
                //由下向上
                this.mPathT += this.mPathVel * this.num2 * Time.deltaTime;
                if (this.mPathT >= 1f) {
                    this.mPathT = 1f;
                    this.mMoveState = 1;
                    preState = 1;
                }
                // Keeps the target on the current spot, so a drag that starts mid-sweep does not
                // jump.
                targetPathT = mPathT;
                break;
            case 1:
                //由上向下
                this.mPathT -= this.mPathVel * this.num2 * Time.deltaTime;
                if (this.mPathT <= 0f) {
                    this.mPathT = 0f;
                    this.mMoveState = 0;
                    preState = 0;
                }
                targetPathT = mPathT;
                break;
            case 3:
                // Eases toward the dragged target. At 60 fps the factor is about 0.167, which
                // closes roughly a sixth of the gap each frame.
                mPathT = Mathf.Lerp(mPathT, targetPathT, Time.deltaTime * 10f);
                //手动
                break;
            case 4:
                break;
        }

        // Applied every frame in every state, including state 4, which leaves mPathT unchanged.
        UpdateLookConstraints(this.mPathT);
    }
}
