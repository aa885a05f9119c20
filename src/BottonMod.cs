/*
 * Menu mode toggle: a click inside its collider shows this sprite, hides the sprite in mod and
 * stores SelectMod in MApplication.instance.mod.
 */
using UnityEngine;

  
    public class BottonMod : MonoBehaviour
    {
        public SpriteRenderer mod;
        public Collider2D click;
        public bool SelectMod;
        MLabel textMode1;
        MLabel textMode2;


        void Start()
        {
            // Every instance sets the flag to true here, so the mode stays true until a click;
            // AI.StartGame resets the timer while it is true.
            MApplication.instance.mod = true;
            textMode1 = GameObject.Find("TextMode1").GetComponent<MLabel>();
            textMode2 = GameObject.Find("TextMode2").GetComponent<MLabel>();
        }

        // Update is called once per frame
        void Update()
        {
            // Texts are fetched again every frame, so a language change shows at once.
            textMode1.text = Localization.getText("classicgame");
            textMode2.text = Localization.getText("endlessgame");
            if (Input.GetMouseButtonDown(0))
            {
                if (click.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    GetComponent<SpriteRenderer>().enabled = true;
                    mod.enabled = false;
                    MApplication.instance.mod = SelectMod;
                    GameObject.Find("Sound").GetComponent<MSound>().play();
                }
            }
        }
    }
