/*
 * Flag picker button: a click moves the shared selection frame onto this button, dims the flag
 * renderers and stores isFlag in MApplication.instance.flag.
 */
using UnityEngine;


 
    public class ButtomFlag : MonoBehaviour
    {
        public Sprite isFlag;
        public Sprite  isFlagStand;

        public LabelUpUi nameClub;

        public Collider2D click;

        public Transform frameFlag;
        public SpriteRenderer[] flag;
        void Start()
        {
            // Each instance writes its own isFlagStand here, so the starting value comes from
            // whichever instance's Start runs last.
            MApplication.instance.flag = isFlagStand;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (click.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    frameFlag.position =  gameObject.transform.position;
                    frameFlag.transform.parent = transform;
                    // After reparenting, the frame's local scale is reset to 1 so that it matches
                    // this button.
                    frameFlag.localScale = new Vector2(1, 1);
                    // All four renderers go to half alpha, then this button's renderer is set back
                    // to opaque white below; flag needs at least four entries.
                    flag[0].color = new Color(1f, 1f, 1f, 0.5f);
                    flag[1].color = new Color(1f, 1f, 1f, 0.5f);
                    flag[2].color = new Color(1f, 1f, 1f, 0.5f);
                    flag[3].color = new Color(1f, 1f, 1f, 0.5f);
                    MApplication.instance.flag = isFlag;
                    GameObject.Find("Sound").GetComponent<MSound>().play();
                    GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
    }
