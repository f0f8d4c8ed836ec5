/*
 * Base behaviour that receives click messages from the Click component on "Main Camera" and routes
 * them to handlers that subclasses override. Start, or InitMes, subscribes JointMessage to the
 * camera's JointMes event. Each message is checked against five slots, each pairing a source
 * object in RecvOjbArray with the message id at the same index in RecvMesidArray, and a match
 * calls DealMessage100, DealMessage1 or DealMessage2.
 */
using UnityEngine;

public class SuperObject : MonoBehaviour
{
    protected Click cks;
    public int[] MesArray = new int[5];
    public int[] RecvMesidArray = new int[5];
    public GameObject[] RecvOjbArray = new GameObject[5];
    // Use this for initialization
    public void Start()
    {
        GameObject cameraob = GameObject.Find("Main Camera");
        cks = (Click)cameraob.GetComponent(typeof(Click));
        cks.JointMes += new Click.JointMessageObj(JointMessage);
    }

    /// <summary>
    /// Does the same as Start; if both run, JointMessage is subscribed twice, so each message is
    /// handled twice and OnDestroy removes only one subscription.
    /// </summary>
    public void InitMes()
    {
        GameObject cameraob = GameObject.Find("Main Camera");
        cks = (Click)cameraob.GetComponent(typeof(Click));
        cks.JointMes += new Click.JointMessageObj(JointMessage);
    }

    void Update()
    {
    }

    // Leaves the camera's event however the object goes, so a destroyed listener is neither called nor kept.
    void OnDestroy()
    {
        if (cks != null)
        {
            cks.JointMes -= JointMessage;
        }
    }
    //the have click id  or other id mouse down or up
    public void JointMessage(GameObject src, int Mesid, Vector3 pos)
    {
        // Every matching slot dispatches, so two slots with the same object and id run the handler
        // twice; ids other than 100, 1 and 2 are ignored.
        for (int i = 0; i < 5; ++i)
        {
            if (RecvOjbArray[i] != null && RecvOjbArray[i] == src && Mesid == RecvMesidArray[i])
            {
                if (Mesid == 100)
                {
                    DealMessage100(pos);
                }
                else if (Mesid == 1)
                {
                    DealMessage1();
                }
                else if (Mesid == 2)
                {
                    DealMessage2();
                }
            }
        }
    }
    /// <summary>
    /// These handlers do nothing here and subclasses override them; only DealMessage100 receives
    /// the position.
    /// </summary>
    public virtual void DealMessage100(Vector3 pos)
    {

    }
    public virtual void DealMessage1()
    {
    }
    public virtual void DealMessage2()
    {
    }
}
