using System.Collections.Generic;
using UnityEngine;

//This class queues achievements that are being sent until the transaction
//with the back-end is complete.

public class AchievementsReportQueue
{
    /// <summary>
    /// Each entry stays queued until a matching success removes it, so entries are resent
    /// round-robin every few seconds.
    /// </summary>
    List<Achievement>   mAchievements = new List<Achievement>();

    const float     UPDATE_RETRY_TIME = 5.0f;
	float           mRetryTimer = UPDATE_RETRY_TIME;

    public AchievementsReportQueue() 
    { 
    }

    public List<Achievement> Achievements 
    { 
        get { return mAchievements; }
        set { mAchievements = value; }
    }

    public void ReportAchievement(Achievement newAchievement)
    {
        // Always add the achievement to the end of the list
        mAchievements.Add(newAchievement);
    }

    public void Update()
    {
        // If the queue is empty, just return
        if (mAchievements.Count == 0)
            return;

        if (mRetryTimer > 0)
        {
            // The first send waits a full UPDATE_RETRY_TIME; after a success the timer is zero, so
            // the next entry goes out on the following frame.
            mRetryTimer -= Time.deltaTime;

            if (mRetryTimer > 0)
                return;
            else
                mRetryTimer = 0;
        }
                   
        {
            // Get first achievement in list and move it to the end
            Achievement newAchievement = mAchievements[0];
            // Rotating to the back lets one unconfirmed report not block the others; with one
            // entry it is simply resent every 5 seconds.
            mAchievements.RemoveAt(0);
            mAchievements.Add(newAchievement);
		
		    // Report achievement
		    AchievementsManager.Get.SendAchievementReport(newAchievement);
		
            mRetryTimer = UPDATE_RETRY_TIME;
        }
    }

    private void TraceList()
    {
        int i = 0;

        foreach (Achievement achievement in mAchievements)
        {
            i++;
        }
    }

    public void AchievementReportSuccess(Achievement successfulAchievement)
    {
        for(int i = 0; i < mAchievements.Count; ++i)
        {
            // Entries are matched by Name, so only the first queued entry with that name is
            // removed per success.
            if (mAchievements[i].Name == successfulAchievement.Name)
            {
                // Check the percentages here, just in case we got new information 
                // for the same achievement
                if (mAchievements[i].PercentageComplete <= successfulAchievement.PercentageComplete)
                {
	                // A success with a lower percentage than the queued one leaves the newer value
	                // queued so it is still sent.
	                mAchievements.RemoveAt(i);
	                mRetryTimer = 0.0f;
	                break;
                }
            }
        }
    }
}
