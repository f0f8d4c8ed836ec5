/*
 * A Plate variant that handles message 100 only when the click point falls in the part of its
 * collider bounds chosen by mType. Otherwise it ignores the message and stays in place.
 */
using UnityEngine;

public class PlateCheck : Plate
{
    //mType: 1 left /2 right /3 up /4 down
    public int mType;

    /// <summary>
    /// Splits the bounds along a 45-degree line through a bottom corner. Types 1 and 3 measure from
    /// the bottom-left corner, types 2 and 4 from the bottom-right. Any other mType returns false,
    /// and z is ignored.
    /// </summary>
    private bool ClickMy(Vector3 pos)
    {
        if (mType == 1 || mType == 3)
        {
            Vector3 vback = new Vector3(transform.position.x - gameObject.collider.bounds.size.x / 2, transform.position.y - gameObject.collider.bounds.size.y / 2, 0);
            // Take 10x10 bounds centred at the origin: the corner is (-5,-5), and a click at
            // (3,-2) gives 3 < 8. So type 1 matches and type 3 does not.
            if (pos.y-vback.y < pos.x-vback.x)
            {
                if (mType == 1)
                    return true;
            }
            else
            {
                if (mType == 3)
                    return true;
            }
                
        }else if(mType == 2 || mType == 4)
        {
            Vector3 v1 = new Vector3(transform.position.x + gameObject.collider.bounds.size.x / 2, transform.position.y - gameObject.collider.bounds.size.y / 2, 0);

            float y = Mathf.Abs(pos.y - v1.y);
            float x = Mathf.Abs(pos.x - v1.x);
            // With the same bounds, the corner is (5,-5), and a click at (-3,-2) gives |dy| 3 <
            // |dx| 8. So type 2 matches and type 4 does not.
            if (y< x)
            {
                if (mType == 2)
                    return true;
            }
            else
            {
                if (mType == 4)
                    return true;
            }
               
        }

        return false;
    }

	// Update is called once per frame
	void Update () {
	}

    public override void DealMessage100(Vector3 pos)
    {
        // When the test fails, nothing is relayed, no particle spawns and the plate is kept.
        if(ClickMy(pos))
        {
            cks.JointMes -= JointMessage;
            for (int i = 0; i < 5; ++i)
            {
                if (MesArray[i] > 0)
                {
                    cks.OnJointMes(gameObject, MesArray[i], Vector3.zero);
                }
            }
            GameObject partic = Instantiate(particle) as GameObject;

            partic.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 10);

            DestroyObject(gameObject);
        }
    }
}
