/*
 * Moves the intro background bg1 when the camera's aspect makes the screen wide.
 */
using UnityEngine;

public class ManIntro : MonoBehaviour
{

	void Start ()
	{
		GameObject cam=GameObject.Find("Main Camera");
		Camera camera=(Camera)cam.GetComponent(typeof(Camera));
		float	screenHeight=854;
		float	screenWidth=screenHeight*camera.aspect;
		// Width is 854 times the aspect: portrait 9:16 gives about 480 and leaves bg1 in place,
		// while landscape 16:9 gives about 1518 and moves it.
		if(600<screenWidth){
			GameObject bg=GameObject.Find("bg1");
			bg.transform.position=new Vector3(640.5f,0,800);
			return;
		}
	}
	
	void Update ()
	{
	
	}
}
