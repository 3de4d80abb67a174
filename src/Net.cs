/*
 * Plays the net's hit animation and turns on the ball's gravity while the ball touches the net.
 * Waking the rigidbody each frame keeps it from sleeping, so contact callbacks continue.
 */
using UnityEngine;

public class Net : MonoBehaviour
{

	private Animator mAnimator;

	void Awake()
	{
		mAnimator = this.GetComponentInChildren<Animator>();

	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		this.GetComponent<Rigidbody>().WakeUp();
	}
	
	private void OnCollisionStay(Collision collision)
	{
		Collider other = collision.collider;
		if(other.tag == "Ball")
		{
			BallManager.Instance.GetComponent<Rigidbody>().useGravity = true;
			mAnimator.SetTrigger("ball_hit");
		}
	}
}
