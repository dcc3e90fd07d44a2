/*
 * Pops up text labels for "messageTestShoot" messages, one at a time, spaced at least 0.2 s apart.
 * Message queues each string into tempList unless it is already pending there. Update moves
 * pending strings to list in arrival order and shows the oldest as a pooled "UI/testShowLabel"
 * under this transform, returning it to the pool after 1 s. Enabling clears both queues. Disabling
 * destroys pooled UI objects and unregisters the handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestShootShow : MonoBehaviour {
    private string name = "UI/testShowLabel";
    float startTime = 0f;

    List<string> list = new List<string>();

    int frameCount = -1;
    List<string> tempList = new List<string>();
    void OnEnable() {
        SingletonUnity<UIEventHandler>.Instance.RegisterMessage(Message);

        tempList.Clear();
        list.Clear();
    }

    void OnDisable() {
        SingletonUnity<PoolManager>.Instance.DestroyUIGameObject();
        SingletonUnity<UIEventHandler>.Instance.UnRegisterMessage(Message);
    }
    void Message(string messageType, params object[] objects) {

        if (messageType == "messageTestShoot") {
            string message = (string)objects[0];
            // Duplicates are only filtered among strings not yet moved into list, so the same text
            // can be shown again later.
            if (!tempList.Contains(message)) {
                tempList.Add(message);
            }
        }
    }

    void Start() {

    }
    void Update() {

        if (tempList.Count > 0) {
            list.AddRange(tempList);
            tempList.Clear();
        }

        // startTime gates the display, so a burst of messages is shown at 0.2-second intervals.
        if (list.Count > 0 && startTime < Time.time) {
            string message = list[0];

            startTime = Time.time + 0.2f;
            GameObject effectObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject(name);
            UILabel label = effectObject.GetComponent<UILabel>();
            label.text = message;
            effectObject.SetActiveRecursively(true);
            effectObject.transform.parent = this.transform;
            effectObject.transform.localPosition = Vector3.zero;
            effectObject.transform.localScale = Vector3.one;
            SingletonUnity<PoolManager>.Instance.Destory(effectObject, this.name, 1f);

            list.RemoveAt(0);
        }


    }


}
