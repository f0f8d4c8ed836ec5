using UnityEngine;

/// <summary>
/// Tap router of a level's "Main Camera": the release of a tap on a layer-8 collider sends JointMes with id 100
/// and the hit point. SuperObject listens for it, and plates pass their own ids on through OnJointMes.
/// </summary>
public class Click : MonoBehaviour
{
    public delegate void JointMessageObj(GameObject Src, int MessageID, Vector3 pos);
    public event JointMessageObj JointMes;
    private RaycastHit hitt = new RaycastHit();

    public void OnJointMes(GameObject Src, int MessageID, Vector3 pos)
    {
        if (JointMes != null)
        {
            JointMes(Src, MessageID, pos);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity, 1 << 8);
            if (null != hitt.transform)
            {
                OnJointMes(hitt.transform.gameObject, 100, hitt.point);
            }
        }
    }
}
