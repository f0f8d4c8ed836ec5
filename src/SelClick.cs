/*
 * Controls one map-selection tile. It shows the tile's star counts, plays its unlock sequence once
 * its map becomes unlockable, and scales the tile or plays its lock animation in response to hover
 * messages from ManageMap. Start subscribes JointMessage to ManageMap's JointMes and caches
 * ManageData, Sound, the star-digit objects and the lock object, all found by names built from
 * MapIndex + 1. Update advances the Step state machine: 0 waits, 1 fades the tile and lock out, 2
 * fades the tile back in with its new texture, and 3 ends after marking the map open and saving.
 * Only MapIndex values below 3 show stars or unlock.
 */
using UnityEngine;

public class SelClick : MonoBehaviour
{
    /// <summary>
    /// Unlock stage: 0 waiting, 1 fading out, 2 fading in, 3 finished. No branch handles 3, so the
    /// tile stays idle after that.
    /// </summary>
    private int Step;
    private GameObject DealOb;
    private ManageData gd;
    public int MapIndex;
    private GameObject obSingal;
    private GameObject Num1;
    private GameObject Num2;
    private GameObject TNum1;
    private GameObject TNum2;
    private Sound sd;
    private GameObject LockObj;
    public Texture txtMap;

    /// <summary>
    /// The hover scale for x and y. JointMessage also compares against it, so the button sound
    /// plays only on the first frame of a hover.
    /// </summary>
    private float fScale = 1.1f;
    /// <summary>
    /// Shared by both fades. DealUnlock lowers it from 1 to 0 and DealMapDisplay raises it back to
    /// 1, each at 0.5 per second, so each fade lasts about two seconds.
    /// </summary>
    private float alpha = 1.0f;


    private void Start()
    {
        GameObject ob = GameObject.Find("ManageMap");
        ManageMap gm = (ManageMap)ob.GetComponent(typeof(ManageMap));
        gm.JointMes += new ManageMap.JointMessageObj(JointMessage);

        GameObject gmapdata = GameObject.Find("MapData");
        gd = (ManageData)gmapdata.GetComponent(typeof(ManageData));

        GameObject gSound = GameObject.Find("ManSound");
        sd = (Sound)gSound.GetComponent(typeof(Sound));
        SaveObj();
        // Found by the 1-based map number. Every later use checks it, so a missing lock object
        // only skips the lock fading.
        LockObj = GameObject.Find("Lock" + (MapIndex + 1));
        if (MapIndex < 3)
        {
            DisplayMapStar();
        }


    }

    private void DisplayParticle()
    {
        GameObject p = GameObject.Find("Particle System Left");
        ParticleEmitter pr = (ParticleEmitter)p.GetComponent(typeof(ParticleEmitter));
        pr.emit = true;

        p = GameObject.Find("Particle System Right B2");
        pr = (ParticleEmitter)p.GetComponent(typeof(ParticleEmitter));
        pr.emit = true;

        p = GameObject.Find("Particle System Right B1");
        pr = (ParticleEmitter)p.GetComponent(typeof(ParticleEmitter));
        pr.emit = true;

        p = GameObject.Find("Particle System Right B21");
        pr = (ParticleEmitter)p.GetComponent(typeof(ParticleEmitter));
        pr.emit = true;

        sd.PlaySource("ShotPs", false, 1);
    }

    private void SaveObj()
    {
        obSingal = GameObject.Find("Sel" + (MapIndex + 1) + "singal");
        Num1 = GameObject.Find("GSel" + (MapIndex + 1) + "Num1");
        Num2 = GameObject.Find("GSel" + (MapIndex + 1) + "Num2");
        TNum1 = GameObject.Find("TSel" + (MapIndex + 1) + "Num1");
        TNum2 = GameObject.Find("TSel" + (MapIndex + 1) + "Num2");
    }

    // Update is called once per frame
    private void Update()
    {
        UnlockUpdate();
    }

    private void UnlockUpdate()
    {
        if (Step == 0 && MapIndex < 3)
        {
            // The unlock starts once ManageData marks this map as state 1 and the tile sits within
            // 5 units of x = 0.
            if (gd.Map[MapIndex].MapState == 1)
            {
                if (Mathf.Abs(transform.position.x) < 5.0f)
                {
                    Step = 1;
                    sd.PlaySource("unlocklevel", false, 1);
                    // Switching both materials to a transparent shader makes the alpha changes in
                    // the fades visible.
                    Shader shader1 = Shader.Find("Transparent/Diffuse");
                    if (LockObj)
                    {
                        renderer.material.shader = shader1;
                        LockObj.renderer.material.shader = shader1;
                    }
                    
                }
            }
        }

        else if (Step == 1)
        {
            DealUnlock();
        }
        else if (Step == 2)
        {
            DealMapDisplay();
        }

    }

    private void DisplayMapStar()
    {
        string strUpdate = string.Empty;
        string strTotal = string.Empty;

        int nmap = MapIndex;
        // For example, StarGet 5 formats as "05", so GSel<n>Num1 shows nums4_0 and GSel<n>Num2
        // shows nums4_5 when the state allows digits.
        strUpdate = string.Format("{0:D2}", gd.Map[nmap].StarGet);
        strTotal = string.Format("{0:D2}", gd.Map[nmap].StarTotal);

        // States 0 and 1 hide the signal and digit objects. Any other state shows the digits.
        // Objects that are not found are skipped.
        if (gd.Map[nmap].MapState == 0 || gd.Map[nmap].MapState == 1)
        {
            GameObject ob1 = GameObject.Find("Sel" + (nmap + 1) + "singal");
            if (ob1 != null)
            {
                ob1.active = false;
            }
        }
        for (int i = 0; i < strUpdate.Length; ++i)
        {
            GameObject gObject = GameObject.Find("GSel" + (nmap + 1) + "Num" + (i + 1));
            if (gObject != null)
            {
                if (gd.Map[nmap].MapState == 0 || gd.Map[nmap].MapState == 1)
                {
                    gObject.active = false;
                }
                else
                {
                    exSprite exMy = (exSprite)gObject.GetComponent(typeof(exSprite));
                    exMy.SetSprite(exMy.atlas, exMy.atlas.GetIndexByName("nums4_" + strUpdate.Substring(i, 1)));
                }

            }

        }

        for (int i = 0; i < strTotal.Length; ++i)
        {
            GameObject gObject = GameObject.Find("TSel" + (nmap + 1) + "Num" + (i + 1));
            if (gObject != null)
            {

                if (gd.Map[nmap].MapState == 0 || gd.Map[nmap].MapState == 1)
                {
                    gObject.active = false;
                }
                else
                {
                    exSprite exMy = (exSprite)gObject.GetComponent(typeof(exSprite));
                    exMy.SetSprite(exMy.atlas, exMy.atlas.GetIndexByName("nums4_" + strTotal.Substring(i, 1)));
                }

            }
        }

    }

    private void DealMapDisplay()
    {
        // This step starts at alpha 0, left there by DealUnlock, and climbs toward 1.
        alpha += 0.5f * Time.deltaTime;
        if (alpha < 1.0f)
        {
            if (LockObj)
            {
                // The colour takes the lock's RGB with this tile's alpha. The lock is inactive by
                // now, but its material can still be read.
                renderer.material.color = new Color(LockObj.renderer.material.color.r,LockObj.renderer.material.color.g,
                    LockObj.renderer.material.color.b ,Mathf.Clamp01(alpha));
            }
        }
        else
        {


            if (LockObj)
            {
                renderer.material.color = new Color(LockObj.renderer.material.color.r, LockObj.renderer.material.color.g,
                   LockObj.renderer.material.color.b, Mathf.Clamp01(1.0f));
            }

            Step = 3;
            // Setting state 2 before DisplayMapStar makes it show the digits. The loop requires at
            // least three LD entries, and SaveData then persists the change.
            gd.Map[MapIndex].MapState = 2;


            for (int i = 0; i < 3; ++i )
            {
                gd.Map[MapIndex].LD[i].State = 1;
            }
            

            // DisplayMapStar finds the digits with GameObject.Find, which skips inactive objects,
            // so they must be re-enabled before it runs.
            obSingal.active = true;
            Num1.active = true;
            Num2.active = true;
            TNum1.active = true;
            TNum2.active = true;

            DisplayMapStar();

            gd.SaveData();
        }
    }

    private void DealUnlock()
    {
        // For example, at 60 frames per second alpha drops about 0.0083 per frame and goes below 0
        // after roughly 120 frames.
        alpha += -0.5f * Time.deltaTime;
        if (alpha < 0.0f)
        {
            alpha = 0.0f;
            // Once the tile is fully transparent it switches to txtMap, so the fade-in of step 2
            // reveals the new picture.
            this.gameObject.renderer.materials[0].mainTexture = txtMap;
            if (LockObj)
            {
                renderer.material.color = new Color(LockObj.renderer.material.color.r, LockObj.renderer.material.color.g,
                    LockObj.renderer.material.color.b, Mathf.Clamp01(alpha));
            }
            Step = 2;

            DisplayParticle();
            if (LockObj)
            {
                LockObj.active = false;
            }
        }
        else
        {
            if (LockObj != null)
            {
                LockObj.renderer.material.color = new Color(LockObj.renderer.material.color.r, LockObj.renderer.material.color.g,
                LockObj.renderer.material.color.b, Mathf.Clamp01(alpha));
                renderer.material.color = new Color(LockObj.renderer.material.color.r, LockObj.renderer.material.color.g,
                    LockObj.renderer.material.color.b, Mathf.Clamp01(alpha));

            }
            
        }
    }

    #region jointmessage

    /// <summary>
    /// message function
    /// </summary>
    public void JointMessage(GameObject src, int Mesid, Vector3 pos)
    {
        if (Mesid == 1)
        {
            if (src == gameObject)
            {
                // Maps 0 and 3 always enlarge on hover. Maps 1 and 2 enlarge only once their state
                // is above 0; while locked they play the lock animation instead.
                if ((MapIndex == 0) || (MapIndex == 3))
                {
                    if (gameObject.transform.localScale.x != fScale)
                    {
                        sd.PlaySource("button", false, 1);
                        gameObject.transform.localScale = new Vector3(fScale, fScale, 1);
                    }
                }
                else if ((MapIndex == 1) || (MapIndex == 2))
                {
                    if (gd.Map[MapIndex].MapState == 0)
                    {
                        GameObject gobjLock = GameObject.Find("Lock" + (MapIndex + 1));
                        exSpriteAnimation ex = (exSpriteAnimation)gobjLock.GetComponent(typeof(exSpriteAnimation));
                        // Checking IsPlaying keeps the lock animation from restarting every frame
                        // while the pointer stays on a locked tile.
                        if (!ex.IsPlaying(string.Empty))
                        {
                            ex.PlayDefault();
                        }
                    }
                    else
                    {
                        if (gameObject.transform.localScale.x != fScale)
                        {
                            sd.PlaySource("button", false, 1);
                            gameObject.transform.localScale = new Vector3(fScale, fScale, 1);
                        }

                    }
                }
            }
            else
            {
                
                if((MapIndex == 0)||(MapIndex == 3))
                {
                    if (gameObject.transform.localScale.x != 1)
                    {
                        gameObject.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else if((MapIndex == 1)||(MapIndex == 2))
                {
                    // Locked tiles are never scaled up, so their scale is left alone here.
                    if (gd.Map[MapIndex].MapState > 0)
                    {
                        if (gameObject.transform.localScale.x != 1)
                        {
                            gameObject.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
            }
        }
        else if (Mesid == 2)
        {
            // Message 2 resets the scale whatever the source or map.
            if (gameObject.transform.localScale.x != 1)
            {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    #endregion
}
