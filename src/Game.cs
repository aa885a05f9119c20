using UnityEngine;

/// <summary>
/// The scoreboard and the clock of a match. On Start the ice, the boards and the club flag take the
/// menu's choices.
/// </summary>
public class Game : MonoBehaviour
{
    public float timer;
    public bool gameGo;
    public int goal;
    public int goalEnemy;
    public string tabloText = "";
    public string blank = "";

    public MLabel score;
    public MLabel clock;
    public MLabel tablo;
    public SpriteRenderer ice;
    public SpriteRenderer board;
    public SpriteRenderer flag;

    void Start()
    {
        ice.sprite = MApplication.instance.arena;
        board.sprite = MApplication.instance.bort;
        flag.sprite = MApplication.instance.flag;
    }

    void Update()
    {
        // Only the classic game has a clock; at zero the match ends.
        if (gameGo && MApplication.instance.mod)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;
                gameGo = false;
                AI.inst.InGame = false;
            }
        }
        score.text = goal + " : " + goalEnemy;
        clock.text = ((int)timer / 60).ToString("00") + ":" + ((int)timer % 60).ToString("00");
        tablo.text = tabloText;
    }
}
