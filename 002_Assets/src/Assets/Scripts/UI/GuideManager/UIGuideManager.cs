/*
 * Singleton that drives the tutorial overlay: a dimming background, a framed text box, a pointing
 * finger and an optional character object. Awake hides all of them. ShowContent fills and places
 * the text, and ShowArrow places the finger through anchor offsets. AddPanel lifts one object
 * above the dimmer by giving it its own UIPanel at a chosen depth and remembers it, so the next
 * AddPanel or RemovePanel lowers it again. Positions convert between a 480-unit-high layout and
 * screen-relative fractions.
 */
using System.Collections;
using UnityEngine;

public class UIGuideManager : SingletonUnity<UIGuideManager>
{
    public GameObject blackBg;
    public UILabel guideContent;
    public UISprite guideCOntentFrame;
    public GameObject fingerObject;

    /// <summary>
    /// Depth of the panel enclosing the currently highlighted object, recorded by AddPanel. It
    /// starts at 12.
    /// </summary>
    private int currentDepth = 12;
    private GameObject currentHightObject;

    public GameObject ContentObject;

    public GameObject FingerMoveObject;

    public GameObject ShowGirlObject;

    /// <summary>
    /// ShowGirlObject may be left unassigned, which is why it alone is null-checked.
    /// </summary>
    void HideAll()
    {
        blackBg.SetActiveRecursively(false);
        guideContent.gameObject.SetActiveRecursively(false);
        guideCOntentFrame.gameObject.SetActiveRecursively(false);
        fingerObject.SetActiveRecursively(false);

        if (ShowGirlObject!=null)
        {
            ShowGirlObject.SetActiveRecursively(false);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        HideAll();
    }

    public void ShowContent(string name)
    {
        ShowContent(name, Vector2.zero);
    }

    public void ShowGirl()
    {
        if (ShowGirlObject != null)
        {
            ShowGirlObject.SetActiveRecursively(true);
        }
    }

    public void HideGirl()
    {
        if (ShowGirlObject != null)
        {
            ShowGirlObject.SetActiveRecursively(false);
        }
    }

    public void ShowContent(string name, Vector2 pos)
    {
        // Cancels any pending delayed hide from HideContent(float), so new text is not removed by
        // an older timer.
        CancelInvoke("HideContent");
        guideContent.text = name;
        NGUITools.SetActive(blackBg, true);
        NGUITools.SetActive(guideCOntentFrame.gameObject, true);
        NGUITools.SetActive(guideContent.gameObject, true);
        SetContentPos(pos);

        // The frame height resets to 150 on every call; the overload that takes a type overrides
        // it afterwards.
        guideCOntentFrame.height = 150;
    }

    public void ShowContent(string name, int type)
    {
        ShowContent(name, Vector2.zero, type);
    }

    public void ShowContent(string name, Vector2 pos, int type)
    {
        ShowContent(name, pos);
        // Type 0 keeps the 150-high frame and any other type uses 70.
        if (type == 0)
        {
            guideCOntentFrame.height = 150;
        }
        else
        {
            guideCOntentFrame.height = 70;
        }
    }

    /// <summary>
    /// pos is a fraction of the layout: y spans 480 units and x spans 480 times the aspect ratio.
    /// For example, on a 1280x720 screen the width factor is 853.3, so pos (0.5, -0.25) places the
    /// box at (426.7, -120).
    /// </summary>
    public void SetContentPos(Vector2 pos)
    {
        Vector3 temp = ContentObject.transform.localPosition;
        float deviceInch = (float)Screen.width / Screen.height * 480;
        temp.x = pos.x * deviceInch;
        temp.y = pos.y * 480;
        ContentObject.transform.localPosition = temp;

    }


    public void SetBlackAlpha(float value)
    {
        // Any positive alpha also activates the background. Zero or below only sets the alpha and
        // leaves activation unchanged.
        if (value > 0)
        {
            SetBlackEnable(true);
        }
        blackBg.GetComponent<UIWidget>().alpha = value;
    }

    public void SetBlackEnable(bool isEnable)
    {
        // The state is toggled only when it differs from the current one.
        if (blackBg.active != isEnable)
            NGUITools.SetActive(blackBg, isEnable);
    }

    public void SetBlackCollider(bool isEnable)
    {
        // The BoxCollider lookup is stored as a Collider. If the background has no collider, the
        // call does nothing.
        Collider tempCollider = blackBg.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = isEnable;
        }
    }

    public void HideContent()
    {
        NGUITools.SetActive(guideContent.gameObject, false);
        NGUITools.SetActive(guideCOntentFrame.gameObject, false);
        NGUITools.SetActive(blackBg, false);


    }

    public void HideArrow()
    {
        // The finger is parked at y 600 before it is deactivated.
        fingerObject.transform.localPosition = new Vector3(0, 600, 0);
        NGUITools.SetActive(fingerObject, false);
    }


    public void HideContent(float time)
    {
        // Invokes the parameterless HideContent by name after the given number of seconds. A later
        // ShowContent cancels it.
        Invoke("HideContent", time);
    }


    /// <summary>
    /// When isShowArrrow is true, obj must carry a UIAnchor, whose container and offset the finger
    /// copies.
    /// </summary>
    public void HightLightSprite(GameObject obj, int depth, bool isShowArrrow = false)
    {
        AddPanel(obj, depth);
        if (isShowArrrow)
        {
            ShowArrow(obj.GetComponent<UIAnchor>());
        }
    }

    public void RemovePanel()
    {
        if (currentHightObject != null)
        {
            RemovePanel(currentHightObject, currentDepth);
        }
    }



    public void AddPanel(GameObject theGameObject, int depth)
    {
        // Only a different, previously highlighted object is lowered. Highlighting the same object
        // again just updates its depth.
        if (currentHightObject != theGameObject && currentHightObject != null)
        {
            RemovePanel(currentHightObject, currentDepth);
        }
        currentHightObject = theGameObject;
        // This is read before the panel is added below. If the object already has its own panel
        // from an earlier highlight, NGUI finds that panel first.
        currentDepth = NGUITools.FindInParents<UIPanel>(currentHightObject).depth;

        UIPanel panel = theGameObject.GetComponent<UIPanel>();

        if (panel == null)
        {
            panel = theGameObject.AddComponent<UIPanel>();
        }
        panel.depth = depth;
        // Both calls ask NGUI to refresh, so the new depth takes effect.
        panel.SetDirty();
        NGUITools.MarkParentAsChanged(theGameObject);
    }

    public void RemovePanel(GameObject theGameObject, int depth)
    {

        UIPanel panel = theGameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The object is lowered to a fixed depth of 11 and keeps the UIPanel that AddPanel
            // added.
            panel.depth = 11;
            NGUITools.MarkParentAsChanged(theGameObject);
        }


    }

    public void ShowArrow(Vector2 pos)
    {
        NGUITools.SetActive(fingerObject, true);
        // This overload sets the relative offset directly. Every ShowArrow overload stops the
        // finger animation and re-centres it, so PlayFingerMove must be called afterwards to
        // animate the finger.
        fingerObject.GetComponent<UIAnchor>().relativeOffset = pos;
        FingerMoveObject.animation.Stop();
        FingerMoveObject.transform.localPosition = Vector3.zero;
    }

    public void PlayFingerMove()
    {
        FingerMoveObject.animation.Play();
    }

    public void ShowArrow(UIAnchor anchor)
    {
        NGUITools.SetActive(fingerObject, true);
        UIAnchor tempAnchor = fingerObject.GetComponent<UIAnchor>();
        tempAnchor.container = anchor.container;
        tempAnchor.relativeOffset = anchor.relativeOffset;
        FingerMoveObject.animation.Stop();
        FingerMoveObject.transform.localPosition = Vector3.zero;
    }

    public void ShowArrow(Vector3 pos)
    {

        // Inverse of SetContentPos, converting layout units to fractions. For example, on
        // 1280x720, (426.7, -120) becomes (0.5, -0.25).
        float deviceInch = (float)Screen.width / Screen.height * 480;

        float screenX = pos.x / deviceInch;
        float screenY = pos.y / 480;

        Vector2 newPos = new Vector2(screenX, screenY);

        NGUITools.SetActive(fingerObject, true);
        fingerObject.GetComponent<UIAnchor>().relativeOffset = newPos;
        FingerMoveObject.animation.Stop();
        FingerMoveObject.transform.localPosition = Vector3.zero;
    }

    IEnumerator InternalShowArrow(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        // The position is read after the wait, so any movement of obj during the delay is
        // reflected.
        ShowArrow(obj.transform.localPosition);
    }

    public void DelayShowArrow(GameObject obj, float time)
    {
        StartCoroutine(InternalShowArrow(obj, time));
    }
}
