/*
 * Start button: a mouse click inside its collider plays the menu sound and loads the Game scene,
 * and its label is refreshed from Localization every frame.
 */
using UnityEngine;


    public class ButtonStart : MonoBehaviour
    {
        public Collider2D click;
        MLabel textStart;



        void Start()
        {
            textStart = GameObject.Find("TextStart").GetComponent<MLabel>();
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The mouse position is converted to world space before the collider test.
                if (click.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    GameObject.Find("Sound").GetComponent<MSound>().play();
                    MApplication.instance.LoadScene("Game");

                }
            }
            textStart.text = Localization.getText("play");
        }
    }
