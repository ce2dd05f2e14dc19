/*
 * Keeps static score and money leaderboards: a global and a friends list per tier, each with a
 * delegate for changes. Each Add method creates the tier's list on first use and updates an entry
 * with the same playerID in place, or else appends a new Score. Either way it then notifies any
 * subscriber. Clear empties the lists but keeps them allocated.
 */
using System.Collections.Generic;

public class Score
{
    public string playerID;
    public string alias;
    public float value;
    public int rank;
    /// <summary>
    /// Set only when an entry is first created; later updates keep the existing flag.
    /// </summary>
    public bool its_my_score;

    public Score(string ID, string alias, int rank, float value)
    {
        this.playerID = ID;
        this.alias = alias;
        this.rank = rank;
        this.value = value;
    }
}

public class ScoreComparer : IComparer<Score>
{
    /// <summary>
    /// Arguments are reversed, so scores 5 and 9 sort as 9 then 5.
    /// </summary>
    public int Compare(Score a, Score b)
    {
        // Sorting with this puts the highest value first.
        return b.value.CompareTo(a.value);
    }
}

public class Scores
{
    /// <summary>
    /// The four delegate types share one signature. Each static field below holds the subscribers
    /// for one list and may be null.
    /// </summary>
    public delegate void GlobalScoreAdded(int tier,Score score);
    public delegate void FriendScoreAdded(int tier, Score score);
    public delegate void GlobalMoneyAdded(int tier,Score score);
    public delegate void FriendMoneyAdded(int tier, Score score);

	public static GlobalScoreAdded globalScoreAdded;
	public static FriendScoreAdded friendScoreAdded;
	public static GlobalMoneyAdded globalMoneyAdded;
	public static FriendMoneyAdded friendMoneyAdded;

	/// <summary>
	/// Sized by the friend container's tier count, so tier must be 0 to TIER_COUNT-1. Entries stay
	/// null until the first Add for that tier.
	/// </summary>
	public static  List<Score>[] globalscores = new  List<Score>[FriendRecordsContainer.TIER_COUNT]; 
	public static  List<Score>[] friendscores = new  List<Score>[FriendRecordsContainer.TIER_COUNT]; 
	public static  List<Score>[] globalmoney = new  List<Score>[FriendRecordsContainer.TIER_COUNT]; 
	public static  List<Score>[] friendmoney = new  List<Score>[FriendRecordsContainer.TIER_COUNT]; 
	/// <summary>
	/// Lists never created are skipped; created ones are emptied but not released, so later Adds
	/// reuse them.
	/// </summary>
	public static void Clear()
	{
		for(int i = 0 ; i< globalscores.Length; i++)
		{
			if(globalscores[i]!= null)
			{
				globalscores[i].Clear();
			}
			if(globalmoney[i]!= null)
			{
				globalmoney[i].Clear();
			}
			if(friendscores[i]!= null)
			{
				friendscores[i].Clear();
			}
			if(friendmoney[i]!= null)
			{
				friendmoney[i].Clear();
			}
		}
	}
    public static void AddGlobalScore(int tier, string ID, string alias, int rank, float value,bool its_my_score = false)
    {
		if(globalscores[tier] == null)
		{
			globalscores[tier] = new List<Score>();
			
		}
        // Matching on playerID keeps one entry per player per tier; a resubmitted score overwrites
        // value, rank and alias, even when it is lower.
        for (int i = 0; i < globalscores[tier].Count; i++)
        {
            if (globalscores[tier][i].playerID == ID)
            {
                globalscores[tier][i].value = value;
                globalscores[tier][i].rank = rank;
                globalscores[tier][i].alias = alias;

                // Subscribers get a Score object for updates as well as inserts, so they must
                // handle both.
                if (globalScoreAdded != null) { globalScoreAdded(tier,globalscores[tier][i]); }
                return;
            }
        }

        // A first AddGlobalScore(0, "p1", "a", 3, 120) appends an entry; a later call with 150 for
        // "p1" changes that entry's value to 150.
        Score score = new Score(ID, alias, rank, value);
        score.its_my_score = its_my_score;
		globalscores[tier].Add(score);
        if (globalScoreAdded != null) { globalScoreAdded(tier,score); }
    }

    /// <summary>
    /// Same upsert as AddGlobalScore, applied to the friends list and friendScoreAdded.
    /// </summary>
    public static void AddFriendScore(int tier, string ID, string alias, int rank, float value,bool its_my_score = false)
    {
		if(friendscores[tier] == null)
		{
			friendscores[tier] = new List<Score>();
			
		}
        for (int i = 0; i < friendscores[tier].Count; i++)
        {
            if (friendscores[tier][i].playerID == ID)
            {
                friendscores[tier][i].value = value;
                friendscores[tier][i].rank = rank;
                friendscores[tier][i].alias = alias;

                if (friendScoreAdded != null) { friendScoreAdded(tier, friendscores[tier][i]); }
                return;
            }
        }

        Score score = new Score(ID, alias, rank, value);
        score.its_my_score = its_my_score;
		friendscores[tier].Add(score);
        if (friendScoreAdded != null) { friendScoreAdded(tier,score); }
    }

    /// <summary>
    /// Same upsert pattern for global money, with its own list and delegate.
    /// </summary>
    public static void AddGlobalMoney(int tier,string ID,string alias, int rank, float value,bool its_my_score = false)
    {
		if(globalmoney[tier] == null)
		{
			globalmoney[tier] = new List<Score>();
			
		}
        for (int i = 0; i < globalmoney[tier].Count; i++)
        {
			if (globalmoney[tier][i].playerID == ID)
            {
				globalmoney[tier][i].value = value;
				globalmoney[tier][i].rank = rank;
				globalmoney[tier][i].alias = alias;

                if (globalMoneyAdded != null){ globalMoneyAdded(tier,globalmoney[tier][i]);}
                return;
            }
        }

        Score score = new Score(ID, alias, rank, value);
        score.its_my_score = its_my_score;
		globalmoney[tier].Add(score); 
        if (globalMoneyAdded != null){ globalMoneyAdded(tier,score);}
    }

    /// <summary>
    /// Same again for the friends' money list.
    /// </summary>
    public static void AddFriendMoney(int tier,string ID, string alias, int rank, float value,bool its_my_score = false)
    {
		if(friendmoney[tier] == null)
		{
			friendmoney[tier] = new List<Score>();
			
		}
        for (int i = 0; i < friendmoney[tier].Count; i++)
        {
			if (friendmoney[tier][i].playerID == ID)
            {
				friendmoney[tier][i].value = value;
				friendmoney[tier][i].rank = rank;
				friendmoney[tier][i].alias = alias;

                if (friendMoneyAdded != null) { friendMoneyAdded(tier,friendmoney[tier][i]); }
                return;
            }
        }


        Score score = new Score(ID, alias, rank, value);
        score.its_my_score = its_my_score;
        friendmoney[tier].Add(score); 
        if (friendMoneyAdded != null) { friendMoneyAdded(tier,score); }
    }
}
