/*
 * Keeps one camera per CameraType, filled by the cameras registering themselves, and switches
 * which one is active; the chosen camera is snapped into place at once and becomes the one that
 * receives chase-flag changes.
 */
using UnityEngine;

public class StageCameraManager : Singleton<StageCameraManager>
{
	public enum CameraType
	{
		PlayerCamera,
		Num,
	};

	CameraBase											mCurrentCamera;
	/// <summary>
	/// Indexed by CameraType; a slot stays null until its camera registers.
	/// </summary>
	CameraBase[] mCamera								= new CameraBase[(int)CameraType.Num];


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{ 
		
	}


	/// <summary>
	/// True only when every slot holds a camera.
	/// </summary>
	public bool isCompletePreparation()
	{
		bool result = true;
		foreach (var registeredCamera in mCamera)
		{
			if (registeredCamera == null)
			{
				result = false;
			}
		}
		return result;
	}

	public void ChangeCamera(CameraType cameraType)
	{
		mCamera[0].SetActive( false );

		for (int i = 0; i < (int)CameraType.Num; i++)
		{ 
			if (cameraType == (CameraType)i)
			{
				mCamera[i].SetActive( true );
				// Snaps the newly activated camera to its computed pose, so the switch shows no
				// easing.
				mCamera[i].UpdateImmediately();
				mCurrentCamera = mCamera[i];
			}
			else
			{
				mCamera[i].SetActive( false );
			}
		}
	}

	public void UpdateImmediately( CameraType cameraType )
	{
		mCamera[(int)cameraType].UpdateImmediately();
	}

	public bool IsCameraActive( CameraType cameraType )
	{
		if( mCamera[(int)cameraType] == null )
		{
			return false;
		}
		return mCamera[(int)cameraType].gameObject.activeSelf;
	}

	public CameraBase GetCameraBase( CameraType cameraType)
	{
		if (mCamera[(int)cameraType] == null)
		{
			return null;
		}
		return mCamera[(int)cameraType];
	}
	/// <summary>
	/// カメラの情報を登録
	/// 登録するのはTABLEスクリプト
	/// </summary>
	/// <param name="camera_type">Camera_type.</param>
	/// <param name="camera">Camera.</param>
	public void RegisterCamera( CameraType camera_type,CameraBase camera)
	{
		// The first registration wins, and later ones or null are ignored; each registered camera
		// starts with its GameObject inactive.
		if (mCamera[(int)camera_type] != null || camera == null)
		{
			return;
		}
		mCamera[(int)camera_type] =camera;
		mCamera[(int)camera_type].gameObject.SetActive(false);
	}

	public void SetChaseFlg(bool set_flg)
	{
		// Requires ChangeCamera to have run first, since mCurrentCamera is unset until then.
		mCurrentCamera.ChaseFlg = set_flg;
	}

	public CameraBase CurrentCamera
	{
		get { return mCurrentCamera; }
	}
	public PlayerCamera PlayerCamera
	{
		// The cast expects the PlayerCamera slot to hold a PlayerCamera; it yields null before
		// that camera registers.
		get{return (PlayerCamera)mCamera[(int)CameraType.PlayerCamera]; }
	}
}
