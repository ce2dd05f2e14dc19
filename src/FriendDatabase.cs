/*
 * Keeps friend profiles and, per tier, their distance records. Add registers each friend once by
 * ID, and AddRecordForTierByPlayerID attaches a distance to a registered friend. InitTier sorts a
 * tier in ascending order and resets the cursor. GetRecords then hands out records whose distance
 * in yards falls in a window, returning each once per InitTier. GetBestByTier reads the last,
 * largest record, which is the largest only after sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendRecordComparer : IComparer<FriendRecord>
{
    public int Compare(FriendRecord a, FriendRecord b)
    {
        // Sorting with this puts the lowest value first.
        return a.value.CompareTo(b.value);
    }
}

public class FriendRecord
{
	public Friend friend;
	public float value;
	/// <summary>
	/// Set when GetRecords returns the record; cleared by InitTier.
	/// </summary>
	public bool created;

    public FriendRecord(Friend friend, float value)
    {
		this.friend = friend;
		this.value = value;
		created = false;
    }
}

public class Friend
{
	public string name;
	public string ID;
	public string photoPath;
	public Texture2D photoData;

	public Friend(string ID, string name, string photoPath, Texture2D photoData){
		
		if(photoData != null){Logger.Log(photoPath + " " + photoData.width +" x "+photoData.height);}
		else {Logger.Log(photoPath + " photoData is null"); }
		
		this.ID = ID;
		this.name = name;
		this.photoPath = photoPath;
		this.photoData = photoData;
		
	}
}

public class FriendRecordsContainer
{
	public static int TIER_COUNT = 5;
	public List<Friend> records = new List<Friend>();

	private List<FriendRecord>[] sortedTierRecords = new List<FriendRecord>[TIER_COUNT];
	/// <summary>
	/// Cursor into the sorted tier list where GetRecords starts. It is one field shared by all
	/// tiers, and InitTier resets it to 0.
	/// </summary>
	private int index;

	Texture2D def_image = null;
	
	public FriendRecordsContainer(){
		for (int i = 0; i < TIER_COUNT; i++)
        {
			sortedTierRecords[i] = new List<FriendRecord>();
        }
	}
	
	public void Add(string ID, string name, string photoPath, Texture2D photoData)
	{
		// A duplicate ID is ignored, keeping the first name and photo.
		for (int i = 0; i < records.Count; i++)
		{
			if (records[i].ID == ID)
			{
				return;
			}
		}

		if(photoData!=null){
		records.Add(new Friend(ID, name, photoPath, photoData));
		}else{
		
		// The fallback image is loaded on first need and reused for every later friend without a
		// photo.
		if(def_image == null){			
		def_image = Resources.Load("user_default") as Texture2D;	             									       
		Logger.Log("user_default image is loaded " + def_image);
		}
		Logger.Log("user_default image is set " + def_image);
		records.Add(new Friend(ID, name, photoPath, def_image ));
		}
	}

	public void GetRecords(float from, float to, ref List<FriendRecord> _out,int tier)
	{
		// Relies on InitTier's ascending sort, because the loop stops at the first value past to.
		// index moves to the first record returned. For example, with values of 10, 20 and 30
		// after the YARD division, a window of 15..25 returns the 20 record and sets index to 1.
		_out.Clear();
		bool first = false;
		for (int i = index; i < sortedTierRecords[tier].Count; i++)
		{
			var value = sortedTierRecords[tier][i].value / GameMode.YARD;
			if (value > to)
			{
				return;
			}

			if( ! sortedTierRecords[tier][i].created && value >= from && value <= to)
			{
				_out.Add(sortedTierRecords[tier][i]);
				if (!first) 	index = i;
				first = true;
				sortedTierRecords[tier][i].created = true;
			}
		}
	}

	public void AddRecordForTierByPlayerID(string playerID, int tier, float distance)
	{
		// A player already in the tier keeps their first distance, and an ID missing from records
		// adds nothing.
		for (int i = 0; i < sortedTierRecords[tier].Count; i++)
		{
			if (sortedTierRecords[tier][i].friend.ID == playerID)
			{
				return;
			}
		}
        for (int i = 0; i < records.Count; i++ )
        {
            if(records[i].ID == playerID)
            {
                sortedTierRecords[tier].Add(new FriendRecord(records[i], distance));
                break;
            }
        }


	}

    public FriendRecord GetBestByTier(int tier)
    {
        if(sortedTierRecords[tier]==null || sortedTierRecords[tier].Count == 0)
        {
            return null;
        }
        return sortedTierRecords[tier][sortedTierRecords[tier].Count - 1];
    }
	public void Clear()
	{
		records.Clear();
		for (int i = 0; i < TIER_COUNT; i++)
		{
			sortedTierRecords[i].Clear();
		}
	}
	/// <summary>
	/// Unlike Clear, this keeps the friend list so the tier records can be rebuilt.
	/// </summary>
	public void ClearScores()
	{
		for (int i = 0; i < TIER_COUNT; i++)
		{
			sortedTierRecords[i].Clear();
		}
	}

	public void DebugLog(int tier)
	{
		for (int i = 0; i < sortedTierRecords[tier].Count; i++)
		{
			Logger.Log(sortedTierRecords[tier][i].friend.name + " tier "+ tier + " distance: " + sortedTierRecords[tier][i].value);
		}
	}

	public void InitTier(int tier)
	{
		for (int i = 0; i < sortedTierRecords[tier].Count; i++)
		{
			sortedTierRecords[tier][i].created = false;
		}
		sortedTierRecords[tier].Sort(new FriendRecordComparer());
		index = 0;
	}
}
