/*
 * Previews a newly bought weapon. OpenDialog takes WeaponTableData from objects[0]. Init reuses or
 * creates the shared model, saves its pose, moves it to the origin, pauses its iTween, and sets
 * the camera distance from the model's size. Update swings the model's yaw along weaponShowCurve.
 * CloseDialog, also run on any press, calls Close then Yes and restores the saved pose and iTween.
 * Init must run before ReturnRecordPos.
 */
using UnityEngine;
using System;


public class ShowBuyNewWeaponDialog : Dialog {
	
	private Action<object> TheYes;
	private Action<object> TheCancel;
	private Action<Dialog> TheClose;

	private GameObject weaponObject;

	public GameObject CameraObject;
	public AnimationCurve weaponShowCurve;

	private float time = 0;
	private WeaponTableData mWeaponTableData;

	private Vector3 recordPos = Vector3.zero;
	private Vector3 recordAngel = Vector3.zero;

	void Init()
	{
		// The model is recreated only when the showing weapon has another table name.
		if(SingletonUnity<UIShowWeaponModel>.Instance.CurrentShowWeaponName != mWeaponTableData.BaseData.tableName)
		{
			SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(mWeaponTableData,Vector3.zero,Vector3.zero,1.0f);
		}

		weaponObject = SingletonUnity<UIShowWeaponModel>.Instance.CurrentShowWeapon;

		recordPos = weaponObject.transform.position;
		recordAngel = weaponObject.transform.eulerAngles;

		weaponObject.transform.position = Vector3.zero;
		// Vector2.zero converts to (0,0,0), so rotation is reset in full.
		weaponObject.transform.eulerAngles = Vector2.zero;

		iTween.Pause(weaponObject);

		float weaponLen = GetWeaponLen(weaponObject);

		if(weaponLen > 0)
		{
			// Clamping bounds the camera distance: size 2.0 → 1.6 → camera at x −1.44; size 0.3 →
			// 0.4 → x −0.36.
			weaponLen = Mathf.Clamp(weaponLen,0.4f,1.6f);
			
			CameraObject.transform.position = -Vector3.right*weaponLen*0.9f;
		}
		else
		{
			// With no collider the length is −1, so a fixed x of −0.9 is used.
			CameraObject.transform.position = -Vector3.right*0.9f;
		}
	}

	void ReturnRecordPos()
	{
		weaponObject.transform.position = recordPos;

		weaponObject.transform.eulerAngles = recordAngel;

		iTween.Resume(weaponObject);
	}

	public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		
		mWeaponTableData = (WeaponTableData)objects[0];
		
		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;

		Init();

	}

	/// <summary>
	/// Returns the largest side of the collider's world bounds, or −1 when there is no Collider.
	/// </summary>
	float GetWeaponLen(GameObject weaponObject)
	{
		float len = -1;
		Collider collid = weaponObject.GetComponent<Collider>();

		if(collid != null)
		{
			Vector3 tempSize = collid.bounds.size;

			len = tempSize.y;
			if(tempSize.x > tempSize.y)
			{
				len = tempSize.x;
			}


			if(len < tempSize.z)
			{
				len = tempSize.z;
			}
		}

		return len;
	}

	public override void CloseDialog()
	{
		if (TheClose != null)
			TheClose(this);

		// Every close also calls Yes, whatever closed the dialog.
		if (TheYes != null)
			TheYes(0);

		ReturnRecordPos();
		
		NGUITools.SetActive(gameObject, false);
	}

	void OnPress(bool pressed)
	{
		CloseDialog();
	}

	void Update () {

		if(weaponObject != null)
		{
			// Moving 0.1 per second and wrapping at 1 gives one pass over the curve every 10
			// seconds; the yaw is the curve value times 30 degrees.
			time += Time.deltaTime * 0.1f;
			time = Mathf.Repeat(time,1);
			
			float evaluation = weaponShowCurve.Evaluate(time);
			
			weaponObject.transform.eulerAngles = new Vector3(0,evaluation*30.0f,0); 

		}
	}
}
