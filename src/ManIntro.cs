using UnityEngine;

public class ManIntro : MonoBehaviour
{

	void Start ()
	{
		GameObject cam=GameObject.Find("Main Camera");
		Camera camera=(Camera)cam.GetComponent(typeof(Camera));
		float	sw=854;
		float	wsw=sw*camera.aspect;
		if(600<wsw){
			GameObject bg=GameObject.Find("bg1");
			bg.transform.position=new Vector3(640.5f,0,800);
			return;
		}
	}
	
	void Update ()
	{
	
	}
}
