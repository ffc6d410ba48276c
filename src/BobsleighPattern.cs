/*
 * Builds the track one row at a time. getRail picks the next rail piece, and getDeploy fills a row
 * of tileWidth lanes with stars, coins, balloons, bombs and item boxes. LateUpdate moves m_step
 * through timed stages and tells BobsleighGameSystem to advance. Both public methods branch on
 * that system's CurrentGameStep, so later steps bring more corners and denser bombs. Rail and
 * hurdle timers advance only inside getDeploy, so rail changes from getRail depend on getDeploy
 * being called between them. Each hurdle type keeps a timer, a remaining run length and a last
 * lane, in arrays indexed by the enum value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BobsleighPattern : MonoBehaviour
{
    /// <summary>
    /// Cumulative thresholds for m_stepTime, which is never reset: step 0 ends at 10 s, step 1 at
    /// 20 s and step 2 at 30 s, after which stepping stops.
    /// </summary>
    private float[] m_stepEndTime = new float[] { 10, 20, 30, 60 };
    /// <summary>
    /// Seconds since each rail type's timer was reset; only the Rail_S_Center entry is read, by
    /// NextRail.
    /// </summary>
    private float[] m_railTimer = new float[(int)BobsleighDefine.RailType.Length];
    /// <summary>
    /// Seconds since each hurdle type was last placed; these grow only from game step 1 on.
    /// </summary>
    private float[] m_timer = new float[(int)BobsleighDefine.HurdleType.Length];

    /// <summary>
    /// Rows still to place in the current run of each hurdle type; 0 means the next placement
    /// starts a new run.
    /// </summary>
    private int[] m_length = new int[(int)BobsleighDefine.HurdleType.Length];
    /// <summary>
    /// Last lane used by each hurdle type; only the star entry is read, as the point the star line
    /// moves on from.
    /// </summary>
    private int[] m_index = new int[(int)BobsleighDefine.HurdleType.Length];

    /// <summary>
    /// The row handed out by getDeploy, one entry per lane; the same array is cleared and refilled
    /// on every call.
    /// </summary>
    private BobsleighDefine.HurdleType[] m_pattern;
    /// <summary>
    /// Bombs are placed only while this is 0; from game step 1 it counts down and stops at 0.
    /// </summary>
    private float m_bombDeployDelay;
    /// <summary>
    /// Seconds since the last bomb; a bomb run in progress places its next bomb once this reaches
    /// 1.
    /// </summary>
    private float m_bombDelay;
    private float m_stepTime;
    private float m_balloonDeployDelay;
    private int m_step;
    /// <summary>
    /// -1 turns the corner left, any other value right; m_cornerCount holds how many corner pieces
    /// are still to come.
    /// </summary>
    private int m_cornerDir;
    private int m_cornerCount;
    /// <summary>
    /// Lane offset (-1, 0 or 1) the star line moves by on each row of a run.
    /// </summary>
    private int m_starDir;
    /// <summary>
    /// Balloons still owed; while positive and fever is off, a balloon replaces the centre star.
    /// </summary>
    private int m_balloonShowCount;
    private int m_currentTime;

    /// <summary>
    /// Bombs on a corner piece are held back until this runs down to 0, after 3 seconds of deploy
    /// time; nothing sets it again.
    /// </summary>
    private float m_bombLimitCornerDelay = 3;

    void Awake()
    {
        // The pattern must exist before the first getDeploy call, which clears it.
        m_pattern = new BobsleighDefine.HurdleType[BobsleighDefine.tileWidth];

        // Outside step 0, the first star run continues from lane 5.
        SetIndex(BobsleighDefine.HurdleType.Star, 5);
    }

    void LateUpdate()
    {
        float SpeedRatio = BobsleighGameSystem.Instance.SpeedRatio;

        // Only steps below the last index advance; once m_step is 3, this block no longer runs.
        if (m_step < m_stepEndTime.Length - 1)
        {
            m_stepTime += BobsleighTimer.Instance.LateDeltaTime;
            if (m_stepTime >= m_stepEndTime[m_step])
            {
                m_step = Mathf.Clamp(m_step + 1, 0, m_stepEndTime.Length - 1);

                // Runs on each step change and passes the final step index.
                BobsleighGameSystem.Instance.NextGameStep(m_stepEndTime.Length - 1);

                // adjust the speed to max at the same time as the pattern settles down
                if (m_step == m_stepEndTime.Length - 1)
                {
                    BobsleighGameSystem.Instance.IsMaxSpeed = true;
                }
            }
        }
    }

    public BobsleighDefine.RailType getRail()
    {
		// Result for max fever and for step 0: the straight centre piece.
		BobsleighDefine.RailType railType = BobsleighDefine.RailType.Rail_S_Center;

        if(BobsleighGameSystem.Instance.IsMaxFever)
        {
			return railType;
        }

		switch(BobsleighGameSystem.Instance.CurrentGameStep)
		{
		case 0:
			// Step 0 keeps the straight timer at zero, so the first shifted piece comes at least 5
			// s of deploy time after step 0 ends.
			SetRailTime(BobsleighDefine.RailType.Rail_S_Center, 0);
			break;
		case 1:
			// The second argument is the percent chance that a shifted straight becomes a corner:
			// 0 in step 1, rising to 70 from step 5.
			NextRail(out railType, 0);
			break;
		case 2:
			NextRail(out railType, 10);
			break;
		case 3:
			NextRail(out railType, 30);
			break;
		case 4:
			NextRail(out railType, 50);
			break;
		default:
			NextRail(out railType, 70);
			break;
		}
		
		return railType;
    }

    public BobsleighDefine.HurdleType[] getDeploy(BobsleighDefine.RailType prevRail, BobsleighDefine.RailType currentRail, float deltaTime)
    {
        // Each row starts empty. NextStar runs first and sees every inner lane free, then bombs
        // and the item box take what is left.
        Clear();

		// Rail timers run in every step, including step 0.
		for (int i = 0; i < m_railTimer.Length; ++i )
		{ 
			m_railTimer[i] += deltaTime;
		}

        // Hurdle timers and the bomb delay stay frozen in step 0, so the bomb wait starts counting
        // only from step 1.
        if (BobsleighGameSystem.Instance.CurrentGameStep > 0)
        {
			m_bombDelay += deltaTime;

			for (int i = 0; i < m_timer.Length; ++i)
			{
				m_timer[i] += deltaTime;
			}
        }

        // balloon
        m_balloonDeployDelay += deltaTime;
        if (m_balloonDeployDelay >= BobsleighDefine.balloonShowTime)
        {
            m_balloonDeployDelay = 0;
            // By operator precedence this adds 10 per interval, not 11. Each balloon NextStar
            // places consumes one.
            m_balloonShowCount = m_balloonShowCount + 1 * 10;
        }

        if (m_bombLimitCornerDelay > 0)
        {
            m_bombLimitCornerDelay -= deltaTime;
            if (m_bombLimitCornerDelay <= 0)
            {
                m_bombLimitCornerDelay = 0;
            }
        }

        if (BobsleighGameSystem.Instance.CurrentGameStep >= 1 && m_bombDeployDelay > 0)
        {
            m_bombDeployDelay -= deltaTime;
            if(m_bombDeployDelay <= 0)
            {
                m_bombDeployDelay = 0;
            }
        }

        // The countdowns above still advance first; once time is over, callers receive null
        // instead of a row.
        if (BobsleighGameSystem.Instance.IsTimeOver)
        {
            return null;
        }

        switch (BobsleighGameSystem.Instance.CurrentGameStep)
        {
            case 0:
                // Places three stars side by side in max fever, otherwise one.
                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);
                break;

			case 1:
               
                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);

                // if next pattern was corner or warning state, then delay
                if (IsCorner(prevRail) == false && m_bombDeployDelay == 0)
                {
                    // A bomb goes on a corner piece only once m_bombLimitCornerDelay has reached
                    // 0.
                    if (IsCorner(currentRail) == false)
                    {
                        // Step 1: the first bomb comes after 5 s on the bomb timer, in runs of
                        // one.
                        NextBomb(5, 1);
                    }
                    else if (m_bombLimitCornerDelay == 0)
                    {
                        NextBomb(5, 1);
                    }
                }

                break;

			case 2:
                
                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);

                // if next pattern was corner or warning state, then delay
                if (IsCorner(prevRail) == false && m_bombDeployDelay == 0)
                {
                    if (IsCorner(currentRail) == false)
                    {
                        // Step 2: waits 4 s, then places two bombs at least 1 s apart.
                        NextBomb(4, 2);
                    }
                    else if (m_bombLimitCornerDelay == 0)
                    {
                        NextBomb(4, 2);
                    }
                }

                break;
            
			case 3:

                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);

                // if next pattern was corner, then delay
                if (IsCorner(prevRail) == false && m_bombDeployDelay == 0)
                {
                    if (IsCorner(currentRail) == false)
                    {
                        // From step 3 on: waits 3 s, then places runs of three bombs.
                        NextBomb(3, 3);
                    }
                    else if (m_bombLimitCornerDelay == 0)
                    {
                        NextBomb(3, 3);
                    }
                }

                break;

			case 4:

                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);

                // if next pattern was corner, then delay
                if (IsCorner(prevRail) == false && m_bombDeployDelay == 0)
                {
                    if (IsCorner(currentRail) == false)
                    {
                        NextBomb(3, 3);
                    }
                    else if (m_bombLimitCornerDelay == 0)
                    {
                        NextBomb(3, 3);
                    }
                }

                break;

            default:

                NextStar(BobsleighGameSystem.Instance.IsMaxFever ? 3 : 1);

                // if next pattern was corner, then delay
                if (IsCorner(prevRail) == false && m_bombDeployDelay == 0)
                {
                    if (IsCorner(currentRail) == false)
                    {
                        NextBomb(3, 3);
                    }
                    else if (m_bombLimitCornerDelay == 0)
                    {
                        NextBomb(3, 3);
                    }
                }
                break;
        }

        // The flag stays set until NextItemBox places a box, so a row with no room retries on the
        // next row.
        if (BobsleighGameSystem.Instance.DeployItemBox)
        {
            NextItemBox();
        }

        // Returns the shared buffer; a caller that keeps it across calls sees it overwritten.
        return m_pattern;
    }

	void NextRail(out BobsleighDefine.RailType railType, float pecent)
	{
        BobsleighDefine.RailType type = BobsleighDefine.RailType.Rail_S_Center;

        // A corner is four pieces. Begin sets the count to 3, then the next calls return Center_30
        // (count 2), Center_30 (count 1) and End (count 0). After that, straights resume.
        if (m_cornerCount > 0)
        {
            m_cornerCount--;
            type = (m_cornerDir < 0) ? BobsleighDefine.RailType.Rail_L_Center_30 : BobsleighDefine.RailType.Rail_R_Center_30;
            if (m_cornerCount == 0)
            {
                type = (m_cornerDir < 0) ? BobsleighDefine.RailType.Rail_L_End : BobsleighDefine.RailType.Rail_R_End;
            }
        }
        else
        {
			// After every 5 seconds of straight track, a straight piece shifted left or right
			// (Rail_S_Begin / Rail_S_End) is chosen 50/50, or a corner instead with pecent chance.
			if (GetRailTime(type) >= 5)
			{
	            // Only the centre-straight timer is checked and reset. It advances in getDeploy,
	            // so the 5 s are deploy time, not calls.
	            SetRailTime(type, 0);

                type = (Random.Range(0, 100) < 50) ? BobsleighDefine.RailType.Rail_S_Begin : BobsleighDefine.RailType.Rail_S_End;

                // With a chance of 0 the piece is never a corner.
                if (pecent > 0 && Random.Range(0, 100) < pecent)
				{
                    m_cornerDir = (Random.Range(0, 100) < 50) ? -1 : 1;
                    m_cornerCount = 3;
                    type = (m_cornerDir < 0) ? BobsleighDefine.RailType.Rail_L_Begin : BobsleighDefine.RailType.Rail_R_Begin;
                }
			}
		}

		railType = type;
	}

	/// <summary>
	/// Collects the free lanes from 1 to Length-2 in ascending order; the two outermost lanes are
	/// never offered.
	/// </summary>
	private void GetEmpty(ref List<int> empty)
	{
		for (int i = 1; i < (m_pattern.Length - 1); i++)
		{
			if (m_pattern[i] == BobsleighDefine.HurdleType.None)
			{
				empty.Add(i);
			}
		}
	}
	
	/// <summary>
	/// Splits the ascending free-lane list into runs of adjacent lanes, e.g. [1,2,3,5,6,9] gives
	/// [[1,2,3],[5,6],[9]]. An empty list yields one empty run.
	/// </summary>
	private void GetPart(ref List<int> empty, ref List<List<int>> part)
	{
		int start = 0;
		int p = 0;
		part.Add(new List<int>());
		p = part.Count - 1;
		
		for (int i = 0; i < empty.Count; i++)
		{
			if (part[p].Count == 0)
			{
				part[p].Add(empty[i]);
			}
			else
			{
				// The input is ascending and has no repeats, so a gap below 2 means the very next
				// lane.
				if (Mathf.Abs(empty[i] - start) < 2)
				{
					part[p].Add(empty[i]);
				}
				else
				{
					part.Add(new List<int>());
					p = part.Count - 1;
					part[p].Add(empty[i]);
				}
			}
			start = empty[i];
		}
	}

	/// <summary>
	/// Fills the leftmost and the rightmost free lane; if only one lane is free, only that lane is
	/// filled.
	/// </summary>
	private void SetSideFill(BobsleighDefine.HurdleType hurdleType)
	{
		for (int i = 0; i < m_pattern.Length; i++)
		{
			if (m_pattern[i] == BobsleighDefine.HurdleType.None)
			{
				m_pattern[i] = hurdleType;
				break;
			}
		}
		for (int i = m_pattern.Length - 1; i >= 0; i--)
		{
			if (m_pattern[i] == BobsleighDefine.HurdleType.None)
			{
				m_pattern[i] = hurdleType;
				break;
			}
		}
	}

	private void NextStar(int number)
	{
        // balloon 도 항상 있는 별위치를 차지합니다.
		BobsleighDefine.HurdleType type = BobsleighDefine.HurdleType.Star;

        // A coin takes priority over a balloon. Either one replaces only the centre piece, and the
        // flanking pieces stay stars.
        if (BobsleighGameSystem.Instance.DeployCoin > 0)
        {
            type = BobsleighDefine.HurdleType.Coin;
        }
        else if(BobsleighGameSystem.Instance.IsMaxFever == false && m_balloonShowCount > 0)
        {
            type = BobsleighDefine.HurdleType.Balloon;
        }

		List<int> empty = new List<int>();
		GetEmpty(ref empty);
		
		// Starts a new run of 10 rows.
		if (GetLength(BobsleighDefine.HurdleType.Star) == 0)
		{
			m_starDir = 0;
			
			SetLength(BobsleighDefine.HurdleType.Star, 10);
			int index = GetIndex(BobsleighDefine.HurdleType.Star);
			
			switch (BobsleighGameSystem.Instance.CurrentGameStep)
			{
				case 0:
					m_starDir = 0;
					// In step 0 each run is a straight line in lane 3, 5 or 7.
					int n = Random.Range(0, 3);
					switch (n)
					{
					case 0:
						index = 3;
						break;
					case 1:
						index = 5;
						break;
					case 2:
						index = 7;
						break;
					}
					
					break;
				default:
					// Later steps keep the last lane and pick a new drift direction.
					m_starDir = Random.Range(-1, 2);
					break;
			}

			switch (number)
			{
				case 1:
                    Deploy(index, type);
					break;
				case 2:
                    Deploy(index, type);
					Deploy(index + 1, BobsleighDefine.HurdleType.Star);
					break;
				case 3:
					Deploy(index - 1, BobsleighDefine.HurdleType.Star);
                    Deploy(index, type);
					Deploy(index + 1, BobsleighDefine.HurdleType.Star);
					break;
			}

            if (type == BobsleighDefine.HurdleType.Coin)
            {
                BobsleighGameSystem.Instance.DeployCoin -= 1;
            }

            if (type == BobsleighDefine.HurdleType.Balloon)
            {
                m_balloonShowCount--;
            }

			SetIndex(BobsleighDefine.HurdleType.Star, index);
		}
		else
		{	
			// Continues the run, moving one lane by m_starDir.
			int index = GetIndex(BobsleighDefine.HurdleType.Star) + m_starDir;
			
			switch (number)
			{
			case 1:
				// Bounces off the free lanes. For example, with free lanes 1..9, lane 1 and a
				// direction of -1, index 0 is out of range, so the star goes to lane 2 and moves
				// right.
				if (index < empty[0])
				{
					index = empty[1];
					m_starDir = 1;
				}
				else if (index > empty[empty.Count - 1])
				{
					index = empty[empty.Count - 2];
					m_starDir = -1;
				}
                Deploy(index, type);
				break;
			case 2:
				// Two stars use index and index+1, so the upper bound is the second-to-last free
				// lane.
				if (index < empty[0])
				{
					index = empty[1];
					m_starDir = 1;
				}
				else if (index > empty[empty.Count - 2])
				{
					index = empty[empty.Count - 3];
					m_starDir = -1;
				}
                Deploy(index, type);
				Deploy(index + 1, BobsleighDefine.HurdleType.Star);
				break;
			case 3:
				// Three stars also need index-1, so the lower bound moves in by one lane as well.
				if (index < empty[1])
				{
					index = empty[2];
					m_starDir = 1;
				}
				else if (index > empty[empty.Count - 2])
				{
					index = empty[empty.Count - 3];
					m_starDir = -1;
				}
				Deploy(index - 1, BobsleighDefine.HurdleType.Star);
                Deploy(index, type);
				Deploy(index + 1, BobsleighDefine.HurdleType.Star);
				break;
			}

            if (type == BobsleighDefine.HurdleType.Coin)
            {
                BobsleighGameSystem.Instance.DeployCoin -= 1;
            }

            if (type == BobsleighDefine.HurdleType.Balloon)
            {
                m_balloonShowCount--;
            }

			SetIndex(BobsleighDefine.HurdleType.Star, index);
		}
		
		// Both branches end here, so a new run set to 10 is left with 9: ten rows in total.
		SetLength(BobsleighDefine.HurdleType.Star, GetLength(BobsleighDefine.HurdleType.Star) - 1);
	}

	/// <summary>
	/// Works like NextBomb, but it needs only 3 adjacent free lanes and shifts to 25% or 75% of the
	/// run.
	/// </summary>
	private void NextMiniBomb(float second, int number)
	{
        BobsleighDefine.HurdleType type = BobsleighDefine.HurdleType.MiniBomb;

        // A new run waits until the hurdle timer reaches `second`; a run in progress skips this
        // wait.
        if (GetLength(type) == 0)
		{
			if (GetTime(type) < second)
				return;
		}
		
		List<int> empty = new List<int>();
		GetEmpty(ref empty);
		
		List<List<int>> part = new List<List<int>>();
		GetPart(ref empty, ref part);
		
		int level = 3;
        if (GetLength(type) == 0)
		{
			bool useful = false;
			
			for (int i = 0; i < part.Count; i++)
			{
				if (part[i].Count >= level)
				{
					useful = true;
					break;
				}
			}
			
			if (useful)
			{
				int p = 0;
				// Always ends, because `useful` guarantees that at least one run is long enough.
				while(true)
				{
					p = Random.Range(0, part.Count);
					if (part[p].Count >= level)
					{
						break;
					}
				}
				
				// Takes the run's middle lane, then has a 50% chance to move off-centre. For the
				// run [1,2,3], the middle is lane 2, which is below 5, so the index becomes
				// (int)0.75 = 0, which is lane 1.
				int index = part[p].Count / 2;

				if (Random.Range(0, 100) < 50)
				{
					if (part[p][index] < 5)
					{
						index = (int)(part[p].Count * 0.25f);
					}
					else if (part[p][index] > 5)
					{
						index = (int)(part[p].Count * 0.75f);
					}
				}

				// Passes whether the lane lies right of lane 5, together with the seconds waited.
				BobsleighGameSystem.Instance.Warnings.AddWarning(part[p][index] > 5, GetTime(type));
				Deploy(part[p][index], type);
				SetTime(type, 0);
				// Setting number and then subtracting one leaves number-1 bombs for later rows.
				SetLength(type, number);
				
				SetLength(type, GetLength(type) - 1);
				m_bombDelay = 0;
			}
		}
		else
		{
			// Later bombs in a run wait only the 1 s bomb delay, not `second`.
			if (m_bombDelay >= 1.0f)
			{
				bool useful = false;
				
				for (int i = 0; i < part.Count; i++)
				{
					if (part[i].Count >= level)
					{
						useful = true;
						break;
					}
				}
				
				if (useful)
				{
					int p = 0;
					while(true)
					{
						p = Random.Range(0, part.Count);
						if (part[p].Count >= level)
						{
							break;
						}
					}
					
					int index = part[p].Count / 2;

					if (Random.Range(0, 100) < 50)
					{
						if (part[p][index] < 5)
						{
							index = (int)(part[p].Count * 0.25f);
						}
						else if (part[p][index] > 5)
						{
							index = (int)(part[p].Count * 0.75f);
						}
					}

					BobsleighGameSystem.Instance.Warnings.AddWarning(part[p][index] > 5, m_bombDelay);
					Deploy(part[p][index], type);
					SetTime(type, 0);
					
					SetLength(type, GetLength(type) - 1);
					m_bombDelay = 0;
				}
			}
		}
	}

	/// <summary>
	/// Places one bomb per call in a random run of at least 5 adjacent free lanes, paced by the
	/// bomb timer and by m_bombDelay. If no such run exists, nothing is placed and the timer keeps
	/// growing, so a later row retries.
	/// </summary>
	private void NextBomb(float second, int number)
	{
        BobsleighDefine.HurdleType type = BobsleighDefine.HurdleType.Bomb;

        if (GetLength(type) == 0)
		{
			if (GetTime(type) < second)
				return;
		}
		
		List<int> empty = new List<int>();
		GetEmpty(ref empty);
		
		List<List<int>> part = new List<List<int>>();
		GetPart(ref empty, ref part);
		
		int level = 5;

        if (GetLength(type) == 0)
		{
			bool useful = false;
			
			for (int i = 0; i < part.Count; i++)
			{
				if (part[i].Count >= level)
				{
					useful = true;
					break;
				}
			}
			
			if (useful)
			{
				int p = 0;
				while(true)
				{
					p = Random.Range(0, part.Count);
					if (part[p].Count >= level)
					{
						break;
					}
				}
				
				// For the run [1..5], the middle is lane 3, which is below 5; half the time the
				// index becomes (int)(5*0.15) = 0, which is lane 1.
				int index = part[p].Count / 2;
				
				if (Random.Range(0, 100) < 50)
				{
					if (part[p][index] < 5)
					{
						index = (int)(part[p].Count * 0.15f);
					}
					else if (part[p][index] > 5)
					{
						index = (int)(part[p].Count * 0.85f);
					}
				}

				BobsleighGameSystem.Instance.Warnings.AddWarning(part[p][index] > 5, GetTime(type));
				Deploy(part[p][index], type);
                // The timer resets on every bomb, including the last of a run, so the next run
                // waits a full `second` after it.
                SetTime(type, 0);
                SetLength(type, number);
				
                SetLength(type, GetLength(type) - 1);
				m_bombDelay = 0;
			}
		}
		else
		{
			if (m_bombDelay >= 1.0f)
			{
				bool useful = false;
				
				for (int i = 0; i < part.Count; i++)
				{
					if (part[i].Count >= level)
					{
						useful = true;
						break;
					}
				}
				
				if (useful)
				{
					int p = 0;
					while(true)
					{
						p = Random.Range(0, part.Count);
						if (part[p].Count >= level)
						{
							break;
						}
					}
					
					int index = part[p].Count / 2;
					
					if (Random.Range(0, 100) < 50)
					{
						if (part[p][index] < 5)
						{
							index = (int)(part[p].Count * 0.15f);
						}
						else if (part[p][index] > 5)
						{
							index = (int)(part[p].Count * 0.85f);
						}
					}

					BobsleighGameSystem.Instance.Warnings.AddWarning(part[p][index] > 5, m_bombDelay);
					Deploy(part[p][index], type);
					SetTime(type, 0);
					
					SetLength(type, GetLength(type) - 1);
					m_bombDelay = 0;
				}
			}
		}
	}

	/// <summary>
	/// Places one item box in any free lane, apart from the outermost free lanes, then clears the
	/// game system's request flag.
	/// </summary>
	private void NextItemBox()
	{
		BobsleighDefine.HurdleType type = BobsleighDefine.HurdleType.ItemBox;
		
		List<int> empty = new List<int>();
		GetEmpty(ref empty);
		
		// Drops the leftmost and rightmost free lanes, so at least two free lanes must exist here.
		empty.RemoveAt(0);
		empty.RemoveAt(empty.Count - 1);
		
		List<List<int>> part = new List<List<int>>();
		GetPart(ref empty, ref part);
		
		int level = 1;
		
		if (GetLength(type) == 0)
		{
			bool useful = false;
			
			for (int i = 0; i < part.Count; i++)
			{
				if (part[i].Count >= level)
				{
					useful = true;
					break;
				}
			}
			
			if (useful)
			{
				int p = 0;
				while(true)
				{
					p = Random.Range(0, part.Count);
					if (part[p].Count >= level)
					{
						break;
					}
				}
				
				// Any lane of the chosen run is allowed, since level is 1.
				int index = Random.Range(0, part[p].Count);
				
				Deploy(part[p][index], type);
				
				SetTime(type, 0);
				// Setting 1 and then subtracting one leaves the length at 0, so this branch
				// handles the next box as well.
				SetLength(type, 1);
				SetLength(type, GetLength(type) - 1);
				BobsleighGameSystem.Instance.DeployItemBox = false;
			}
		}
		else
		{
			// The same placement as above, without resetting the timer.
			bool useful = false;
			
			for (int i = 0; i < part.Count; i++)
			{
				if (part[i].Count >= level)
				{
					useful = true;
					break;
				}
			}
			
			if (useful)
			{
				int p = 0;
				while(true)
				{
					p = Random.Range(0, part.Count);
					if (part[p].Count >= level)
					{
						break;
					}
				}
				
				int index = Random.Range(0, part[p].Count);
				
				Deploy(part[p][index], type);
				
				SetLength(type, GetLength(type) - 1);
			
				BobsleighGameSystem.Instance.DeployItemBox = false;
			}
		}
	}

	private float GetTime(BobsleighDefine.HurdleType hurdle)
	{
		return m_timer[(int)hurdle];
	}

	private void SetTime(BobsleighDefine.HurdleType hurdle, float value)
	{
		m_timer[(int)hurdle] = value;
	}

	private float GetRailTime(BobsleighDefine.RailType hurdle)
	{
		return m_railTimer[(int)hurdle];
	}
	
	private void SetRailTime(BobsleighDefine.RailType hurdle, float value)
	{
		m_railTimer[(int)hurdle] = value;
	}

	private int GetLength(BobsleighDefine.HurdleType hurdle)
	{
		return m_length[(int)hurdle];
	}

	private void SetLength(BobsleighDefine.HurdleType hurdle, int value)
	{
		// The clamp keeps a decrement from 0 at 0.
		m_length[(int)hurdle] = Mathf.Clamp(value, 0, 999);
	}

	private int GetIndex(BobsleighDefine.HurdleType hurdle)
	{
		return m_index[(int)hurdle];
	}

	private void SetIndex(BobsleighDefine.HurdleType hurdle, int value)
	{
		m_index[(int)hurdle] = value;
	}

    /// <summary>
    /// The lane must lie within 0..tileWidth-1.
    /// </summary>
    private void Deploy(int index, BobsleighDefine.HurdleType hurdle)
    {
        m_pattern[index] = hurdle;
    }

	/// <summary>
	/// Left and right Begin, End, Center and Center_30 pieces all count as corners; only the S_
	/// pieces do not.
	/// </summary>
	private bool IsCorner(BobsleighDefine.RailType railType)
	{
		switch (railType)
		{
		case BobsleighDefine.RailType.Rail_L_Begin:
		case BobsleighDefine.RailType.Rail_R_Begin:
		case BobsleighDefine.RailType.Rail_L_End:
		case BobsleighDefine.RailType.Rail_R_End:
		case BobsleighDefine.RailType.Rail_L_Center:
		case BobsleighDefine.RailType.Rail_R_Center:
		case BobsleighDefine.RailType.Rail_L_Center_30:
		case BobsleighDefine.RailType.Rail_R_Center_30:
			return true;
		default:
			return false;
		}
	}

	private void Clear()
	{
		for (int i = 0; i < m_pattern.Length; i++)
		{
			m_pattern[i] = BobsleighDefine.HurdleType.None;
		}
	}
}
