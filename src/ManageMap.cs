/*
 * Runs the map-selection scene: a strip of three map panels that the player swipes between and
 * taps to enter a map's levels. Start reads progress from the shared ManageData, places the strip
 * at the current map and shows the locks. Update turns mouse and touch input into taps or drags. A
 * tap raycasts into the scene and is broadcast through JointMes. A drag moves the strip, which
 * then snaps by one panel width. Awake starts an ad through the Android activity, and OnDestroy
 * saves progress and ends that ad.
 */
using System;
using UnityEngine;

public class ManageMap : MonoBehaviour
{
	/// <summary>
	/// Listeners get the hit object or null, message ID 1 while the pointer is down or 2 on
	/// release, and the hit point.
	/// </summary>
	public delegate void JointMessageObj (GameObject Src, int MessageID, Vector3 pos);
	public event JointMessageObj JointMes;
	public Texture LockSel2;
	public Texture LockSel3;
	private ManageData md;
	private GameObject mpob;
	private float StartPosx;
	/// <summary>
	/// Snap speed in world units per second.
	/// </summary>
	private int Shudu = 1000;
	/// <summary>
	/// Width of one panel; map i rests at x = -i * Dis.
	/// </summary>
	private int Dis = 380;
	/// <summary>
	/// 0 means idle, 2 means sliding right toward DestPosx, and 3 means sliding left. The value is
	/// also set to 3 while dragging.
	/// </summary>
	private int state;
	private float DestPosx;
	private ManageData gd;
	private GameObject MainCam;
	private bool bMove;
	private Sound sd;
	public GameObject PreUnblock2;
	public GameObject PreUnblock3;
	public GameObject PreHint2;
	public GameObject PreHint3;
	private RaycastHit hitt = default(RaycastHit);
	private IntPtr obj_Activity;
	private IntPtr cls_OurAppNameActivityClass;
	public virtual void OnJointMes (GameObject Src, int MessageID, Vector3 pos)
	{
		if (this.JointMes != null) {
			this.JointMes (Src, MessageID, pos);
		}
	}
	private void Awake ()
	{
		// InitAndroidCall must run before CallAdDisplay, which uses the references it stores.
		AndroidJNI.AttachCurrentThread ();
		this.InitAndroidCall ();
		this.CallAdDisplay (2);
	}
	private void Start ()
	{
		this.PreHint2.active = false;
		this.PreHint3.active = false;
		this.gd = (ManageData)GameObject.Find ("MapData").GetComponent (typeof(ManageData));
		this.mpob = GameObject.Find ("ManageMap");
		this.sd = (Sound)GameObject.Find ("ManSound").GetComponent (typeof(Sound));
		if (this.gd.CurrentMap > 2) {
			this.gd.CurrentMap = 0;
		}
		// The last of maps 1 and 2 with MapState 1 becomes the current map, at level 0.
		for (int i = 1; i < 3; i++) {
			if (this.gd.Map [i].MapState == 1) {
				this.gd.CurrentMap = i;
				this.gd.CurrentLevel = 0;
			}
		}
		// Places the strip at the current map's rest position, for example x = -760 for map 2.
		this.mpob.transform.position = new Vector3 (-this.gd.CurrentMap * this.Dis, this.mpob.transform.position.y, this.mpob.transform.position.z);
		this.StartPosx = -this.gd.CurrentMap * this.Dis;
		this.state = 0;
		this.MainCam = GameObject.Find ("Main Camera");
		this.DisplayMap ();
	}
	private void InitAndroidCall ()
	{
		IntPtr classDef = AndroidJNI.FindClass ("com/unity3d/player/UnityPlayer");
		IntPtr staticFieldID = AndroidJNI.GetStaticFieldID (classDef, "currentActivity", "Landroid/app/Activity;");
		// Global references keep the activity and class usable in later frames and in OnDestroy.
		this.obj_Activity = AndroidJNI.NewGlobalRef (AndroidJNI.GetStaticObjectField (classDef, staticFieldID));
		this.cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef (AndroidJNI.FindClass ("com/eltania/phisics/dinocn/Action_DinoActivity"));
	}
	private void CallAdDisplay (int pos)
	{
		IntPtr methodID = AndroidJNI.GetMethodID (this.cls_OurAppNameActivityClass, "StartAd", "(I)V");
		// The ad call is made only when the current activity is an instance of the app's activity
		// class.
		if (AndroidJNI.IsInstanceOf (this.obj_Activity, this.cls_OurAppNameActivityClass)) {
			jvalue[] parameter = new jvalue[1];
			parameter [0].i = pos;
			AndroidJNI.CallVoidMethod (this.obj_Activity, methodID, parameter);
		}
	}
	private void CallAdClose ()
	{
		IntPtr methodID = AndroidJNI.GetMethodID (this.cls_OurAppNameActivityClass, "EndAd", "()V");
		if (AndroidJNI.IsInstanceOf (this.obj_Activity, this.cls_OurAppNameActivityClass)) {
			jvalue[] parameter = new jvalue[1];
			AndroidJNI.CallVoidMethod (this.obj_Activity, methodID, parameter);
		}
	}
	private void DisplayMap ()
	{
		// MapState 0 or 1 shows the locked texture, and the unblock prefab only for 0. Any higher
		// state hides the lock object instead.
		if (this.gd.Map [1].MapState == 0 || this.gd.Map [1].MapState == 1) {
			GameObject mapSel2 = GameObject.Find ("MapSel2");
			mapSel2.renderer.materials [0].mainTexture = this.LockSel2;
			if (this.gd.Map [1].MapState == 0) {
				this.PreUnblock2.active = true;
			} else {
				this.PreUnblock2.active = false;
			}
		} else {
			GameObject lock2 = GameObject.Find ("Lock2");
			lock2.active = false;
			this.PreUnblock2.active = false;
		}
		if (this.gd.Map [2].MapState == 0 || this.gd.Map [2].MapState == 1) {
			GameObject mapSel3 = GameObject.Find ("MapSel3");
			mapSel3.renderer.materials [0].mainTexture = this.LockSel3;
			if (this.gd.Map [2].MapState == 0) {
				this.PreUnblock3.active = true;
			} else {
				this.PreUnblock3.active = false;
			}
		} else {
			GameObject lock3 = GameObject.Find ("Lock3");
			lock3.active = false;
			this.PreUnblock3.active = false;
		}
	}
	private void DealMouseDown ()
	{
		Ray ray = this.MainCam.camera.ScreenPointToRay (Input.mousePosition);
		// Mask 256 is 1 << 8, so only colliders on layer 8 are hit. On a miss, hitt.transform is
		// null and listeners get null.
		Physics.Raycast (ray, out this.hitt, float.PositiveInfinity, 256);
		if (null != this.hitt.transform) {
			this.OnJointMes (this.hitt.transform.gameObject, 1, this.hitt.point);
		} else {
			this.OnJointMes (null, 1, this.hitt.point);
		}
	}
	private void DealMouseUp ()
	{
		Ray ray = this.MainCam.camera.ScreenPointToRay (Input.mousePosition);
		Physics.Raycast (ray, out this.hitt, float.PositiveInfinity, 256);
		if (null != this.hitt.transform) {
			// Map 0 can always be entered here, while maps 1 and 2 need MapState above 1. Each
			// entry sets CurrentLevel to 1 before loading the level scene.
			if (this.hitt.transform.gameObject.name == "MapSel1") {
				this.gd.CurrentMap = 0;
				this.gd.CurrentLevel = 1;
				Application.LoadLevel ("smalllevel");
			} else if (this.hitt.transform.gameObject.name == "MapSel2") {
				if (this.gd.Map [1].MapState > 1) {
					this.gd.CurrentMap = 1;
					this.gd.CurrentLevel = 1;
					Application.LoadLevel ("smalllevel");
				}
			} else if (this.hitt.transform.gameObject.name == "MapSel3") {
				if (this.gd.Map [2].MapState > 1) {
					this.gd.CurrentMap = 2;
					this.gd.CurrentLevel = 1;
					Application.LoadLevel ("smalllevel");
				}
			} else if (this.hitt.transform.gameObject.name == "back") {
				exSprite sp = (exSprite)this.hitt.transform.gameObject.GetComponent (typeof(exSprite));
				sp.SetSprite (sp.atlas, sp.atlas.GetIndexByName ("ms_btn_back_down"), false);
				Application.LoadLevel ("start");
			}
			this.OnJointMes (this.hitt.transform.gameObject, 2, this.hitt.point);
		} else {
			this.OnJointMes (null, 2, this.hitt.point);
		}
	}
	private void Update ()
	{
		// Input is ignored while map 1 or 2 has MapState 1. Map 0 in that state returns 0, which
		// does not block.
		if (this.GetUnlockMap () > 0) {
			return;
		}
		if (Input.GetMouseButton (0)) {
			this.DealMouseDown ();
		} else {
			// A mouse release counts as a tap only when no drag is in progress.
			if (!this.bMove && Input.GetMouseButtonUp (0)) {
				this.DealMouseUp ();
			}
		}
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				if (!this.bMove) {
					// A first Moved event with under 5 pixels of horizontal motion is still
					// treated as a press, not a drag.
					if (Mathf.Abs (Input.GetTouch (0).deltaPosition.x) < 5f) {
						this.DealMouseDown ();
						return;
					}
				}
				this.bMove = true;
				this.state = 3;
				// At StartPosx 0 only leftward drags move the strip, and at -3 * Dis only
				// rightward drags do. Between those bounds any drag moves it. A drag the wrong way
				// at a bound resets state to 0.
				if (this.StartPosx == 0f) {
					if (Input.GetTouch (0).deltaPosition.x < 0f) {
						this.mpob.transform.Translate (Input.GetTouch (0).deltaPosition.x, 0f, 0f);
					} else {
						this.state = 0;
					}
				} else {
					if (this.StartPosx == -this.Dis * 3) {
						if (Input.GetTouch (0).deltaPosition.x > 0f) {
							this.mpob.transform.Translate (Input.GetTouch (0).deltaPosition.x, 0f, 0f);
						} else {
							this.state = 0;
						}
					} else {
						if (this.StartPosx > -this.Dis * 3 && this.StartPosx < 0f) {
							this.mpob.transform.Translate (Input.GetTouch (0).deltaPosition.x, 0f, 0f);
						}
					}
				}
			} else {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					if (!this.bMove) {
						this.DealMouseUp ();
						return;
					}
					this.OnJointMes (null, 2, this.hitt.point);
					// After a drag, the release snaps one panel in the drag direction. Within one
					// Dis the strip keeps sliding that way; beyond it, the strip slides back. For
					// example, StartPosx -380 released at -500 gives state 3 and DestPosx -760.
					if (this.mpob.transform.position.x < this.StartPosx) {
						if (this.mpob.transform.position.x >= this.StartPosx - this.Dis) {
							this.state = 3;
							this.DestPosx = this.StartPosx - this.Dis;
						} else {
							if (this.mpob.transform.position.x < this.StartPosx - this.Dis) {
								this.state = 2;
								this.DestPosx = this.StartPosx - this.Dis;
							}
						}
					} else {
						if (this.mpob.transform.position.x > this.StartPosx) {
							if (this.mpob.transform.position.x <= this.StartPosx + this.Dis) {
								this.state = 2;
								this.DestPosx = this.StartPosx + this.Dis;
							} else {
								if (this.mpob.transform.position.x > this.StartPosx + this.Dis) {
									this.state = 3;
									this.DestPosx = this.StartPosx + this.Dis;
								}
							}
						} else {
							// Released at the rest position, so there is nothing to snap.
							this.state = 0;
							this.bMove = false;
						}
					}
				}
			}
		} else {
			// Snapping runs only while no finger touches. On overshoot it clamps to DestPosx and
			// makes that the new rest position.
			if (this.state == 2) {
				this.mpob.transform.Translate (this.Shudu * Time.deltaTime, 0f, 0f);
				if (this.mpob.transform.position.x >= this.DestPosx) {
					this.mpob.transform.position = new Vector3 (this.DestPosx, this.mpob.transform.position.y, this.mpob.transform.position.z);
					this.StartPosx = this.DestPosx;
					this.state = 0;
					this.bMove = false;
				}
			} else {
				if (this.state == 3) {
					this.mpob.transform.Translate (-this.Shudu * Time.deltaTime, 0f, 0f);
					if (this.mpob.transform.position.x <= this.DestPosx) {
						this.mpob.transform.position = new Vector3 (this.DestPosx, this.mpob.transform.position.y, this.mpob.transform.position.z);
						this.StartPosx = this.DestPosx;
						this.state = 0;
						this.bMove = false;
					}
				}
			}
		}
	}
	public void DisplayPreHint2 ()
	{
		this.PreHint2.active = true;
	}
	public void DisplayPreHint3 ()
	{
		this.PreHint3.active = true;
	}
	/// <summary>
	/// Returns the first map index with MapState 1, or -1 when no map has it.
	/// </summary>
	private int GetUnlockMap ()
	{
		for (int i = 0; i < 3; i++) {
			if (this.gd.Map [i].MapState == 1) {
				return i;
			}
		}
		return -1;
	}
	private void OnDestroy ()
	{
		// Progress is saved whenever this scene is left, then the ad from Awake is closed.
		this.gd.SaveData ();
		this.CallAdClose ();
	}
}
