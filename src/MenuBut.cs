using System;
using UnityEngine;

/// <summary>
/// Press and release button that swaps between downName and upName sprites; an empty name leaves
/// the sprite unchanged.
/// </summary>
public class MenuBut : MonoBehaviour
{
	public string downName = string.Empty;
	public string upName = string.Empty;
	/// <summary>
	/// Records the object pressed so that only a press and release on the same button triggers its
	/// action.
	/// </summary>
	public string clickname = string.Empty;
	private Sound sd;
	private RaycastHit hitt = default(RaycastHit);
	private void Start ()
	{
		this.sd = (Sound)GameObject.Find ("ManSound").GetComponent (typeof(Sound));
	}
	private void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Camera camera = (Camera)GameObject.Find ("Main Camera").GetComponent (typeof(Camera));
			if (camera != null) {
				Ray ray = camera.ScreenPointToRay (Input.mousePosition);
				// Layer mask 256 restricts hits to layer 8.
				Physics.Raycast (ray, out this.hitt, float.PositiveInfinity, 256);
				if (null != this.hitt.transform && this.hitt.transform.gameObject == base.gameObject) {
					this.clickname = this.hitt.transform.gameObject.name;
					exSprite exSprite = (exSprite)base.GetComponent (typeof(exSprite));
					if (this.downName.Length > 0) {
						int indexByName = exSprite.atlas.GetIndexByName (this.downName);
						if (indexByName != exSprite.index) {
							exSprite.SetSprite (exSprite.atlas, indexByName, false);
						}
					}
				} else {
					this.clickname = string.Empty;
					exSprite exSprite2 = (exSprite)base.GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int indexByName2 = exSprite2.atlas.GetIndexByName (this.upName);
						if (indexByName2 != exSprite2.index) {
							exSprite2.SetSprite (exSprite2.atlas, indexByName2, false);
						}
					}
				}
			}
			return;
		}
		if (Input.GetMouseButtonUp (0)) {
			Camera camera2 = (Camera)GameObject.Find ("Main Camera").GetComponent (typeof(Camera));
			if (camera2 != null) {
				Ray ray2 = camera2.ScreenPointToRay (Input.mousePosition);
				Physics.Raycast (ray2, out this.hitt, float.PositiveInfinity, 256);
				if (null != this.hitt.transform && this.hitt.transform.gameObject == base.gameObject) {
					exSprite exSprite3 = (exSprite)base.GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int indexByName3 = exSprite3.atlas.GetIndexByName (this.upName);
						if (indexByName3 != exSprite3.index) {
							exSprite3.SetSprite (exSprite3.atlas, indexByName3, false);
						}
					}
					if (this.clickname == this.hitt.transform.gameObject.name) {
						// The action is chosen by a substring of the object's name, so renamed
						// buttons stop working.
						if (this.hitt.transform.gameObject.name.IndexOf ("MenuButton") >= 0) {
							this.sd.StopPlay ("scebg");
							this.sd.PlaySource ("button", false, 1);
							Application.LoadLevel ("smalllevel");
						} else {
							if (this.hitt.transform.gameObject.name.IndexOf ("ReplayButton") >= 0) {
								this.sd.PlaySource ("button", false, 1);
								// Replay reloads whichever scene is currently loaded.
								Application.LoadLevel (Application.loadedLevelName);
							} else {
								if (this.hitt.transform.gameObject.name.IndexOf ("HintsButton") >= 0) {
									GameObject gameObject = GameObject.Find ("MapData");
									ManageData manageData = (ManageData)gameObject.GetComponent (typeof(ManageData));
									// The hint is requested for the level's slot across all maps.
									MMScript.mmstatic.BuyLevelHint (manageData.CurrentMap * 12 + manageData.CurrentLevel);
								}
							}
						}
					}
				} else {
					exSprite exSprite4 = (exSprite)base.GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int indexByName4 = exSprite4.atlas.GetIndexByName (this.upName);
						if (indexByName4 != exSprite4.index) {
							exSprite4.SetSprite (exSprite4.atlas, indexByName4, false);
						}
					}
				}
			}
			return;
		}
		// While held, the sprite follows whether the pointer is still over this button.
		Camera camera3 = (Camera)GameObject.Find ("Main Camera").GetComponent (typeof(Camera));
		if (camera3 != null) {
			Ray ray3 = camera3.ScreenPointToRay (Input.mousePosition);
			Physics.Raycast (ray3, out this.hitt, float.PositiveInfinity, 256);
			if (null != this.hitt.transform && this.hitt.transform.gameObject == base.gameObject) {
				exSprite exSprite5 = (exSprite)base.GetComponent (typeof(exSprite));
				if (this.downName.Length > 0) {
					int indexByName5 = exSprite5.atlas.GetIndexByName (this.downName);
					if (indexByName5 != exSprite5.index) {
						exSprite5.SetSprite (exSprite5.atlas, indexByName5, false);
					}
				}
			} else {
				exSprite exSprite6 = (exSprite)base.GetComponent (typeof(exSprite));
				if (this.upName.Length > 0) {
					int indexByName6 = exSprite6.atlas.GetIndexByName (this.upName);
					if (indexByName6 != exSprite6.index) {
						exSprite6.SetSprite (exSprite6.atlas, indexByName6, false);
					}
				}
			}
		}
	}
}
