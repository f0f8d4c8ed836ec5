/*
 * Makes a sprite act as a button. Each frame it raycasts the pointer onto layer 8 and shows
 * downName while the pointer is over this object and upName otherwise. A click counts only when
 * both press and release land on this object, tracked through clickname. The action then depends
 * on a substring of the object's name: menu, replay or hint.
 */
using System;
using UnityEngine;

public class MenuBut : MonoBehaviour
{
	/// <summary>
	/// Atlas sprite names. An empty name leaves the sprite unchanged for that state.
	/// </summary>
	public string downName = string.Empty;
	public string upName = string.Empty;
	/// <summary>
	/// This object's name if the last press landed on it, otherwise empty.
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
				Physics.Raycast (ray, out this.hitt, float.PositiveInfinity, 256);
				// A press on this object records its name and shows the pressed frame; a press
				// elsewhere clears the record.
				if (null != this.hitt.transform && this.hitt.transform.gameObject == gameObject) {
					this.clickname = this.hitt.transform.gameObject.name;
					exSprite sp = (exSprite)GetComponent (typeof(exSprite));
					if (this.downName.Length > 0) {
						int index = sp.atlas.GetIndexByName (this.downName);
						if (index != sp.index) {
							sp.SetSprite (sp.atlas, index, false);
						}
					}
				} else {
					this.clickname = string.Empty;
					exSprite sp = (exSprite)GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int index = sp.atlas.GetIndexByName (this.upName);
						if (index != sp.index) {
							sp.SetSprite (sp.atlas, index, false);
						}
					}
				}
			}
			return;
		}
		if (Input.GetMouseButtonUp (0)) {
			Camera camera = (Camera)GameObject.Find ("Main Camera").GetComponent (typeof(Camera));
			if (camera != null) {
				Ray ray = camera.ScreenPointToRay (Input.mousePosition);
				Physics.Raycast (ray, out this.hitt, float.PositiveInfinity, 256);
				if (null != this.hitt.transform && this.hitt.transform.gameObject == gameObject) {
					exSprite sp = (exSprite)GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int index = sp.atlas.GetIndexByName (this.upName);
						if (index != sp.index) {
							sp.SetSprite (sp.atlas, index, false);
						}
					}
					// The release acts only if the press was on this same object, so sliding onto
					// the button and releasing does nothing.
					if (this.clickname == this.hitt.transform.gameObject.name) {
						// Menu stops the scebg sound and loads the level-select scene; Replay
						// reloads the scene currently loaded.
						if (this.hitt.transform.gameObject.name.IndexOf ("MenuButton") >= 0) {
							this.sd.StopPlay ("scebg");
							this.sd.PlaySource ("button", false, 1);
							Application.LoadLevel ("smalllevel");
						} else {
							if (this.hitt.transform.gameObject.name.IndexOf ("ReplayButton") >= 0) {
								this.sd.PlaySource ("button", false, 1);
								Application.LoadLevel (Application.loadedLevelName);
							} else {
								if (this.hitt.transform.gameObject.name.IndexOf ("HintsButton") >= 0) {
									GameObject mapobj = GameObject.Find ("MapData");
									// The index is CurrentMap * 12 + CurrentLevel, for example map
									// 1, level 3 gives 15.
									ManageData gd = (ManageData)mapobj.GetComponent (typeof(ManageData));
									// The hint is requested for the level's slot across all maps.
									MMScript.mmstatic.BuyLevelHint (gd.CurrentMap * 12 + gd.CurrentLevel);
								}
							}
						}
					}
				} else {
					exSprite sp = (exSprite)GetComponent (typeof(exSprite));
					if (this.upName.Length > 0) {
						int index = sp.atlas.GetIndexByName (this.upName);
						if (index != sp.index) {
							sp.SetSprite (sp.atlas, index, false);
						}
					}
				}
			}
			return;
		}
		// With no press or release this frame, the sprite tracks the pointer, so moving off a held
		// button shows the up frame.
		Camera heldCamera = (Camera)GameObject.Find ("Main Camera").GetComponent (typeof(Camera));
		if (heldCamera != null) {
			Ray heldRay = heldCamera.ScreenPointToRay (Input.mousePosition);
			Physics.Raycast (heldRay, out this.hitt, float.PositiveInfinity, 256);
			if (null != this.hitt.transform && this.hitt.transform.gameObject == gameObject) {
				exSprite sp = (exSprite)GetComponent (typeof(exSprite));
				if (this.downName.Length > 0) {
					int index = sp.atlas.GetIndexByName (this.downName);
					if (index != sp.index) {
						sp.SetSprite (sp.atlas, index, false);
					}
				}
			} else {
				exSprite sp = (exSprite)GetComponent (typeof(exSprite));
				if (this.upName.Length > 0) {
					int index = sp.atlas.GetIndexByName (this.upName);
					if (index != sp.index) {
						sp.SetSprite (sp.atlas, index, false);
					}
				}
			}
		}
	}
}
