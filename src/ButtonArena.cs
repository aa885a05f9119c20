/*
 * Arena picker button: a click stores this button's arena and bort sprites in
 * MApplication.instance, moves the selection frame onto it and dims the arena renderers.
 */
using UnityEngine;


    public class ButtonArena : MonoBehaviour
    { 
        public Sprite arenaSprite;
        public Sprite arenaBort;
        public Sprite arenaStand;
        public Sprite arenaBortStand;
        public Transform frameArena;
        public Collider2D click;
        public SpriteRenderer[] arena;


        void Start()
        {
            // Every instance writes the stand sprites at Start, so these values hold until some
            // button is clicked.
            MApplication.instance.arena = arenaStand;
            MApplication.instance.bort = arenaBortStand;
           
            
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (click.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    MApplication.instance.arena = arenaSprite;
                    MApplication.instance.bort = arenaBort;
                    frameArena.position = gameObject.transform.position;
                    frameArena.transform.parent = transform;
                    // Local scale is reset to 1 after reparenting so that the frame keeps its size
                    // under this button.
                    frameArena.localScale = new Vector2(1,1);
                    // Both entries are dimmed to half alpha, then this button's own renderer is
                    // set back to opaque white.
                    arena[0].color = new Color(1f, 1f, 1f, 0.5f);
                    arena[1].color = new Color(1f, 1f, 1f, 0.5f);
                    GetComponent<SpriteRenderer>().color = Color.white;
                    GameObject.Find("Sound").GetComponent<MSound>().play();
                }
            }
        }
    }
