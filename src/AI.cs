/*
 * Runs the team AI and round flow for a match between two teams of five Humanoids each. Awake
 * builds per-team lookup tables from the inspector arrays. StartGame, and the ReStartGameAfterGoal
 * coroutine started by Goal or reRes, place everyone on start points. They hand down-team index 4
 * to the Controller and make up-team index 4 the enemy attacker. The AIThink loop, twice a second,
 * moves those two roles to whichever team member is nearest the washer. Swap, GetFreePoint and the
 * point tables send every other human to a hotPoint position. The public IveTakenWasher and
 * VratarTakedWasher change which point set each team fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class AI : MonoBehaviour {

    public const int TEAM_DOWN = 1;
    public const int TEAM_UP = 2;
	
	/// <summary>
	/// Every human is stunned this long when a round begins, and the playable human gets a second
	/// Stun call of 3.2 - 0.1 = 3.1.
	/// </summary>
	const float tRoundWait = 3.2f;
	const float tPlayerBonus = 0.1f;
	/// <summary>
	/// Seconds ReStartGameAfterGoal waits, with InGame false and humans wandering, before setting
	/// up the next round.
	/// </summary>
	const float tRestartRound = 2;

    /// <summary>
    /// Reparented under the current playable human's circlePos and zeroed each time control changes
    /// hands.
    /// </summary>
    public  GameObject circleStick;
    public Vector2 circle;
    public Game game;

    MLabel panelStart;

    /// <summary>
    /// Indexed by point number 0 to 7 from pointSets, so it needs at least eight entries.
    /// </summary>
    public Transform[] hotPoint;
    /// <summary>
    /// In Awake, entries 0-4 become the up team's start points and entries 5-9 the down team's.
    /// </summary>
    public Transform[] trnsStartPoints;
    public Transform[] goals;

    public Humanoid[] hTeamDown;
    public Humanoid[] hTeamUp;
    public Transform[] trnsVratarsPoint;

    public Transform judgePos;
    public GameObject judgePref;

    /// <summary>
    /// Team id (1 or 2) to its five humans; index 4 of each starts as the controlled human or the
    /// enemy attacker.
    /// </summary>
    public Dictionary<int , Humanoid[]> teams;
    /// <summary>
    /// Fixed point numbers per team: the up team uses 0-3 and the down team uses 4-7.
    /// </summary>
    public Dictionary<int , int[]> pointSets;
    /// <summary>
    /// Per team, which human holds each of the eight point numbers; null means free.
    /// SetHumansAtStartPoints clears it each round.
    /// </summary>
    public Dictionary<int , Humanoid[]> pointHolded;
    public Dictionary<int, Transform[]> pointStart;
    /// <summary>
    /// Point set each team currently fills, always one of the pointSets arrays; GetFreePoint
    /// searches it in order.
    /// </summary>
    Dictionary<int , int[]> pointsNeeded;
    /// <summary>
    /// Goal that credits each team in Goal, and the target of an up-team carrier in IveTakenWasher.
    /// </summary>
    public Dictionary<int, Transform> teamGoal;

    /// <summary>
    /// Up-team human that chases the washer; Swap never moves it to a point.
    /// </summary>
    public Humanoid enemyAttacker;

    public static AI inst;
    public Controller controller;

    /// <summary>
    /// Team whose nearest human AIThink hands to the Controller; the attacker branch uses TEAM_UP
    /// directly.
    /// </summary>
    public int TEAM_PLAYER = TEAM_DOWN;

    public bool InGame = false;
    /// <summary>
    /// While true, AIThink makes no role changes; VratarTakedWasher sets it.
    /// </summary>
    public bool isVratarHoldingWasher = false; 
    public bool isFirstTouch = false; 
    void Awake()
    {
        // 20 * 60 = 1200; StartGame sets it again when MApplication.instance.mod is true.
        game.timer = 20 * 60;

        inst = this;

        pointsNeeded = new Dictionary<int, int[]>()
        {
            {TEAM_DOWN, new int[4]},
            {TEAM_UP, new int[4]},
        };

        teamGoal = new Dictionary<int, Transform>()
        {
            {TEAM_UP, goals[0]},
            {TEAM_DOWN , goals[1]},
        };

        // Copies exactly the first five entries of each inspector array, so each array needs at
        // least five humans.
        teams = new Dictionary<int, Humanoid[]>()
        {
            { TEAM_DOWN ,new Humanoid[]{hTeamDown[0],hTeamDown[1],hTeamDown[2],hTeamDown[3],hTeamDown[4]}},
            { TEAM_UP   , new Humanoid[]{hTeamUp[0],hTeamUp[1],hTeamUp[2],hTeamUp[3],hTeamUp[4]}}
        };  
        pointStart = new Dictionary<int, Transform[]>()
        {
            { TEAM_UP   ,new Transform[]{trnsStartPoints[0],trnsStartPoints[1],trnsStartPoints[2],trnsStartPoints[3],trnsStartPoints[4]}},
            { TEAM_DOWN , new Transform[]{trnsStartPoints[5],trnsStartPoints[6],trnsStartPoints[7],trnsStartPoints[8],trnsStartPoints[9]}}
        };

        pointSets = new Dictionary<int, int[]>
        {
            { TEAM_UP ,  new int[]{ 0,1,2,3 }},
            { TEAM_DOWN ,  new int[]{ 4,5,6,7 }}
        };

        pointHolded = new Dictionary<int, Humanoid[]>()
        {
            { TEAM_DOWN , new Humanoid[8]},
            { TEAM_UP , new Humanoid[8]}
        };

        pointsNeeded[TEAM_DOWN] = pointSets[TEAM_DOWN];
        pointsNeeded[TEAM_UP] = pointSets[TEAM_UP];
    }

    void Update()
    {
    }
    void Start()
    {
        // AIThink starts first but does nothing until StartGame below sets InGame.
        StartCoroutine(AIThink());

        StartGame();
    }
    public void reRes()
    {
        StartCoroutine(ReStartGameAfterGoal());       
    }
    public void WasherRes()
    {
        game.gameGo = true;
        WasherControl.washer.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void CreateJudge()
    {
        Instantiate(judgePref,judgePos.position,Quaternion.identity);
    }
    void StartGame()
    {
        InGame = true;
        isFirstTouch = true;
        // The washer stays hidden until WasherRes shows it again and sets game.gameGo.
        WasherControl.washer.GetComponent<SpriteRenderer>().enabled = false;

        CreateJudge();


        // Humans are placed and their points cleared before PrepareAndStunHumans, whose Swap hands
        // out the new points.
        SetHumansAtStartPoints();
        game.tabloText = game.blank;
        PrepareAndStunHumans(tRoundWait);

        // Relies on PrepareAndStunHumans having just set controller.playableHuman to down-team
        // index 4.
        controller.playableHuman.washer_stick = true;
        WasherControl.inst.keeper = controller.playableHuman;
        controller.playableHuman.Stun(tRoundWait - tPlayerBonus);
        if (MApplication.instance.mod==true) {
            game.timer = 20*60;
        }


    }

     IEnumerator ReStartGameAfterGoal()
     {
        AdsController.Instance().TryToShowLargeBanner();
         
		// InGame false stops AIThink role changes during the wait, and gameGo stays false until
		// WasherRes.
		game.gameGo = false; 
		InGame = false;

		AllWalkingAround ();
		WasherControl.washer.GetComponent<SpriteRenderer>().enabled = false;

		yield return new WaitForSeconds(tRestartRound);


		// From here the setup matches StartGame, except that the timer is not reset.
		CreateJudge(); 
		InGame = true;

		isFirstTouch = true;

        game.tabloText = game.blank;

        SetHumansAtStartPoints();

		PrepareAndStunHumans(tRoundWait);

		controller.playableHuman.washer_stick = true;
		WasherControl.inst.keeper = controller.playableHuman;
		controller.playableHuman.Stun (tRoundWait - tPlayerBonus);

	}

	/// <summary>
	/// Sets every human of both teams to walkAround at speed 3, with its own current position as
	/// the walking target.
	/// </summary>
	void AllWalkingAround() {
		for (int team=1;team<=2;team++)
		{
			for(int i=0;i<5;i++)
			{
				var t = teams[team][i];
				t.target = t.transCache;
				t.walkingTarget = t.target.position;
				t.task = HumanTask.walkAround;
				t.speed = 3f;

			}
		}
	}
	
	void SetHumansAtStartPoints()
	{
        // Detaches the washer, puts it on its start point and stops it, before the humans are
        // turned to face it.
        WasherControl.UnStick();
        WasherControl.washer.position = WasherControl.inst.startPoint.position;
        WasherControl.washer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Each human lands up to 0.2 units off its start point on each axis.
        float jitter = 0.2f;
        for (int t=1;t<=2;t++)
        {
            for(int i=0;i<5;i++)
            {
                var h = teams[t][i];
                h.team = t;
				// -1 means no point is held; together with the cleared pointHolded below, the next
				// Swap starts from empty slots.
				h.myPointIndex = -1;
                h.task = HumanTask.waiting;
                h.transCache.position = new Vector2(pointStart[t][i].position.x + UnityEngine.Random.RandomRange(-jitter, jitter),
                                                    pointStart[t][i].position.y + UnityEngine.Random.RandomRange(-jitter, jitter));
                h.transCache.up = WasherControl.washer.position - h.transCache.position;
                h.SetColor(t == TEAM_DOWN ? Color.white : Color.yellow);
            }
            for(int i=0;i<8;i++)
            {
                pointHolded[t][i] = null;
            }
        }
        // Index 4 of each team gets the highlight colour that AIThink later moves to whoever takes
        // over its role.
        teams[TEAM_DOWN][4].SetColor(Color.black);
        teams[TEAM_UP][4].SetColor(Color.gray);

    }
    void PrepareAndStunHumans(float stunTime)
    {
        // Each team goes back to its own set, down 4-7 and up 0-3, for the start of the round.
        pointsNeeded[TEAM_DOWN] = pointSets[TEAM_DOWN];
        pointsNeeded[TEAM_UP] = pointSets[TEAM_UP];

        teams[TEAM_DOWN][4].task = HumanTask.plyable;
        controller.playableHuman = teams[TEAM_DOWN][4];
        circleStick.transform.parent = controller.playableHuman.circlePos;
        circleStick.transform.localPosition = Vector2.zero;

        teams[TEAM_UP][4].task = HumanTask.gotoWasher;
        enemyAttacker = teams[TEAM_UP][4];

        // Swap must follow the role assignments above because it skips the playable human and
        // enemyAttacker, leaving four humans per team for the four points.
        Swap();

        for (int team=1;team<=2;team++)
        {
            for(int i=0;i<5;i++)
            {
                var h = teams[team][i];
                h.Stun(stunTime);
            }
        }
    }

    /// <summary>
    /// Every 0.5 seconds while a round runs and no keeper holds the washer, this reassigns roles;
    /// when nobody holds the washer, both branches run.
    /// </summary>
    IEnumerator AIThink() {
        while (true)
        {
            if (InGame && !isVratarHoldingWasher)
            {
                // When the washer is loose or held by the other team, control moves to the
                // TEAM_PLAYER human nearest to it.
                if (WasherControl.inst.keeper == null || 
                    (WasherControl.inst.keeper!=null && 
                    WasherControl.inst.keeper.team != TEAM_PLAYER))
                {
                    Humanoid nearest = GetNearestHumant(WasherControl.washer, TEAM_PLAYER);
                    if (nearest != controller.playableHuman)
                    {

                        // The new controlled human gives up its point, and the previous one takes
                        // the first free point of the current set, often the one just freed.
                        HumanReleasePoint(nearest);
                        HumanAttachToFreePoint(controller.playableHuman);

                       

                        controller.playableHuman.SetColor(Color.white);
                        nearest.SetColor(Color.black);

                       

                        controller.playableHuman = nearest;
                        circleStick.transform.parent = nearest.circlePos;
                        circleStick.transform.localPosition = Vector2.zero;

                        controller.playableHuman.StopMoving();
                        nearest.task = HumanTask.plyable;
                    }
                }

                // When the washer is loose or held by TEAM_PLAYER, the up-team human nearest to it
                // becomes the attacker.
                if (WasherControl.inst.keeper == null || 
                    (WasherControl.inst.keeper != null && 
                    WasherControl.inst.keeper.team == TEAM_PLAYER))
                {
                    Humanoid nearest = GetNearestHumant(WasherControl.washer, TEAM_UP);
                    if (nearest != enemyAttacker)
                    {   
                        HumanReleasePoint(nearest);
                        HumanAttachToFreePoint(enemyAttacker);

                        enemyAttacker.SetColor(Color.yellow);
                        nearest.SetColor(Color.gray);

                        enemyAttacker = nearest;
                        nearest.speed = 6;
                        // An attacker that is already attacking or isUnderAttak keeps its task;
                        // only its speed is raised.
                        if (!nearest.isUnderAttak && nearest.task != HumanTask.attack)
                        {
                            nearest.task = HumanTask.gotoWasher;
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Frees h's point only if the slot still names h, so a slot already taken by someone else is
    /// kept; index -1 means there is nothing to free.
    /// </summary>
    void HumanReleasePoint(Humanoid h)
    {
        int ind = h.myPointIndex;
        if(ind!=-1)
            if(pointHolded[h.team][ind] == h)
            {
                pointHolded[h.team][ind] = null;
                h.myPointIndex = -1;
            }
    }
    /// <summary>
    /// Claims the first free point of the team's current set and sends h to hotPoint at that
    /// number. Example: on set 4-7 with point 4 held, h gets point 5.
    /// </summary>
    void HumanAttachToFreePoint(Humanoid h)
    {
        int point = GetFreePoint(h.team);
        h.GotoPoint(hotPoint[point], point);
        pointHolded[h.team][point] = h;
    }

    /// <summary>
    /// Gives the human holding the washer the matching role, switches both teams to the losing
    /// team's set and reshuffles the rest with Swap.
    /// </summary>
    public void IveTakenWasher(Humanoid sender)
    {
        int team = sender.team;

        // Releasing first frees sender's point for whoever is attached next.
        HumanReleasePoint(sender);

        if (team == TEAM_PLAYER)
        {
            enemyAttacker.task = HumanTask.gotoWasher;

            if (sender != controller.playableHuman)
            {
                // The previous controlled human takes a point under the old set; because it is no
                // longer playable, Swap below moves it again under the new set.
                HumanAttachToFreePoint(controller.playableHuman);

                sender.task = HumanTask.plyable;
                sender.StopMoving();
                controller.playableHuman.SetColor(Color.white);
                controller.playableHuman = sender;
                controller.playableHuman.SetColor(Color.black);
                circleStick.transform.parent = sender.circlePos;
                circleStick.transform.localPosition = Vector2.zero;

                
            }
        }
        else
        {
            if (sender != enemyAttacker)
            {
                HumanAttachToFreePoint(enemyAttacker);
                enemyAttacker.SetColor(Color.yellow);
                sender.SetColor(Color.gray);
                enemyAttacker = sender;
            }
            // The up-team carrier heads for its own team's teamGoal at speed 6.
            sender.task = HumanTask.attack;
            sender.target = teamGoal[sender.team];
            sender.speed = 6;
        }

        // Both teams use the set of the team that lost the puck, e.g. team 1 takes it so both use
        // pointSets[2] (points 0-3).
        int newTeam = team == TEAM_DOWN ? TEAM_UP : TEAM_DOWN;
        pointsNeeded[TEAM_DOWN] = pointSets[newTeam];
        pointsNeeded[TEAM_UP] = pointSets[newTeam];
        Swap();
    }

    /// <summary>
    /// Stops AIThink role changes, sends each team back to its own point set and reshuffles with
    /// Swap.
    /// </summary>
    public void VratarTakedWasher(int team)
    {
        isVratarHoldingWasher = true;

        int enemyTeam = team == TEAM_DOWN ? TEAM_UP : TEAM_DOWN;
        pointsNeeded[team] = pointSets[team];
        pointsNeeded[enemyTeam] = pointSets[enemyTeam];
        
        Swap();
    }

    /// <summary>
    /// Credits the team whose teamGoal is tr: TEAM_PLAYER adds to game.goal, and anything else adds
    /// to goalEnemy, including keyTeam -1 when tr matches no goal.
    /// </summary>
    public void Goal(Transform tr)
	{
		int keyTeam = -1;
		foreach(KeyValuePair<int, Transform> pair in teamGoal)
		{
			if (pair.Value == tr)
			{
				keyTeam = pair.Key;
			}
		}

		Debug.LogWarning ("Забит гол команде "+(keyTeam == TEAM_PLAYER?"Соперников":"Игрока"));

		if (keyTeam == TEAM_PLAYER) {
            game.goal += 1;
            game.tabloText = Localization.getText("goal");
            GameObject.Find("Score").GetComponent<MSound>().play();
            GameObject.Find("sv").GetComponent<MSound>().play();
            // play sound отечечтвенный гол

        }

		
		if (keyTeam != TEAM_PLAYER) {
            game.goalEnemy += 1;
            game.tabloText = Localization.getText("goal");
            GameObject.Find("fail").GetComponent<MSound>().play();
            GameObject.Find("sv").GetComponent<MSound>().play();
            // play sound гол соперника
        } 
		// Ends the round; ReStartGameAfterGoal sets up the next one after tRestartRound.
		InGame = false;
		StartCoroutine (ReStartGameAfterGoal ());

	}

    /// <summary>
    /// Releases and reattaches every human except the controlled one and enemyAttacker, in team and
    /// array order. Each releases before attaching, so it may reclaim its own slot.
    /// </summary>
    void Swap()
    {
        for (int t = 1; t <= 2; t++)
        {

            foreach (var h in teams[t])
            {
                if (h == controller.playableHuman || h == enemyAttacker)
                    continue;
                HumanReleasePoint(h);
                HumanAttachToFreePoint(h);

            }
        }

    }



    /// <summary>
    /// Returns the first point number in pointsNeeded[team] that has no holder, or -1 when all four
    /// are held.
    /// </summary>
    int GetFreePoint(int team)
    {
        int index = -1;
        for (int i = 0; i < pointsNeeded[team].Length; i++)
        {
            if (pointHolded[team][pointsNeeded[team][i]] == null)
            {
                index = pointsNeeded[team][i];
                break;
            } 
        }
        return index;
    }

    int GetPointIndex (Transform point)
    {
        int index = -1;
        for(int i= 0; i<4; i++)
        {
            if(hotPoint[i]==point)
            {
                index = i;
                break;
            }
        }
        return index;
    }



    /// <summary>
    /// Returns the team member closest to target; a human at exactly distance 0 is skipped, so the
    /// result is null if all five are.
    /// </summary>
    public Humanoid GetNearestHumant(Transform target,int team)
    {
        Humanoid res = null;
        float minDist = float.PositiveInfinity;
        for(int i=0;i<5;i++)
        {
            var h = teams[team][i];
            float dist = Vector2.Distance(h.transCache.position, target.position);
            if (dist == 0)
                continue;
            if (dist < minDist)
            {
                minDist = dist;
                res = h;
            }
        }
        return res;
    }

}
