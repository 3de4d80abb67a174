/*
 * Drives a touch volume slider for either BGM or sound effects. Start hooks the tk2dButton press
 * and auto-fire events and derives a resolution scale from the GUICamera. It then sets the bar and
 * cursor from the volume held in GameManager. A touch converts the screen x position to a 0–1
 * volume, which moves the bar and cursor and is written to both GameManager and SoundManager.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {
    //=================================================
    // Enumeration variable member
    //=================================================
	public enum VolumeType
	{
		BGM,
		SE
	}

	//=================================================
	// Variable Member
	//=================================================
	[SerializeField]
	private VolumeType volumeType;
	[SerializeField]
	private tk2dSprite barSprite;
	[SerializeField]
	private GameObject cursorSprite;
	[SerializeField]
	private float minPosX = -200f;
    [SerializeField]
    private float maxPosX = 200f;
	[SerializeField]
	private float maxBarScale = 25f;

    private float mResolutionScale;
	//=================================================
	// Method Member
	//=================================================
	// Use this for initialization
	void Start () 
	{
		this.gameObject.GetComponent<tk2dButton>().ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(ButtonDownController);
		this.gameObject.GetComponent<tk2dButton>().ButtonAutoFireEvent += new tk2dButton.ButtonHandlerDelegate(ButtonAutoFireController);

        GameObject guiCameraObj = GameObject.Find("GUICamera");
        tk2dCamera cam = guiCameraObj.GetComponent<tk2dCamera>();
        // Must be set before any SetVolume call, since MinPosX, MaxPosX and MaxBarScale multiply
        // by it and are 0 until then; a target width of 1280 over a native width of 640 gives 2,
        // doubling every limit.
        mResolutionScale = cam.TargetResolution.x / cam.NativeResolution.x;

        if (volumeType == VolumeType.BGM)
        {
            this.SetVolume(Singleton<GameManager>.Instance.BGMVolume);
        }
        else
        {
            this.SetVolume(Singleton<GameManager>.Instance.SEVolume);
        }
	}

	public void ButtonDownController( tk2dButton source )
	{
		this.SetVolumeFromPosition( Common.GetTouchPosition().x );
	}

	public void ButtonAutoFireController( tk2dButton sorce )
	{
		this.SetVolumeFromPosition( Common.GetTouchPosition().x );
	}

	public void SetVolume( float volume )
	{
		// Nothing is clamped here, so callers must pass a value between 0 and 1.
		this.barSprite.scale       = new Vector3( this.MaxBarScale * volume, 1f, 1f );
		float movePosXRange = Mathf.Abs( this.MaxPosX - this.MinPosX );
		Vector3 localPos = cursorSprite.transform.localPosition;
		cursorSprite.transform.localPosition = new Vector3( this.MinPosX + movePosXRange * volume, localPos.y, localPos.z );

		this.SetTargetVolume( volume );
	}

	public void SetVolumeFromPosition( float posX )
	{
		posX       -= Screen.width * 0.5f;
		float movePosXRange = Mathf.Abs( this.MaxPosX - this.MinPosX );
		// The touch x is now relative to the screen centre. With the defaults and scale 1, the
		// range is 400, so an offset of 100 gives (100 + 200) / 400 = 0.75. Adding MaxPosX maps
		// MinPosX to 0 only while minPosX is the negative of maxPosX, as in the defaults.
		float volume        = (posX + this.MaxPosX) / movePosXRange;
		if( posX > this.MaxPosX )
		{
			volume = 1f;
		}
		else if( posX < this.MinPosX )
		{
			volume = 0f;
		}
		Vector3 localPos = cursorSprite.transform.localPosition; 
		this.barSprite.scale       = new Vector3( this.MaxBarScale * volume, 1f, 1f );
        cursorSprite.transform.localPosition = new Vector3(this.MinPosX + movePosXRange * volume, localPos.y, localPos.z);
       	this.SetTargetVolume( volume );
	}

	public void SetTargetVolume( float volume )
	{
		if( this.volumeType == VolumeType.BGM )
		{
			Singleton<GameManager>.Instance.BGMVolume = volume;
            Singleton<SoundManager>.Instance.BGMVolume = volume;
		}
		else
		{
			Singleton<GameManager>.Instance.SEVolume = volume;
            Singleton<SoundManager>.Instance.SEVolume = volume;
		}
	}

    public float MinPosX
    {
        get { return this.minPosX * mResolutionScale; }
    }
    public float MaxPosX
    {
        get { return this.maxPosX * mResolutionScale; }
    }
    public float MaxBarScale
    {
        get { return this.maxBarScale * mResolutionScale; }
    }
}
