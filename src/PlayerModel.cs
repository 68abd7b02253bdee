/*
 * Holds the player's account state as one shared instance. Init loads name, password, nickname and
 * avatar from LocalDataManager; their setters write each change straight back under the same keys.
 * The nickname and avatar setters also broadcast E_UPDATE_PLAYER_INFO so listeners can refresh.
 * Session, id, reward data, ladder ranking and the enemy list are kept only in memory. Login
 * status is judged from the session alone.
 */
using System.Collections.Generic;
using Common.Project;
using Common.UI;
using Common.Event;
using msg;
using UnityEngine;
using Common.Base;

/// <summary>
/// Represents player account information
/// </summary>
public class PlayerModel : Singleton<PlayerModel>
{
    public const string kLastAdTime = "last_ad_time";

	public PlayerModel()
    {
    }

    /// <summary>
    /// Must run before the persisted getters are read, because the constructor leaves them unset.
    /// Missing keys give empty strings and avatar 0. It always returns true.
    /// </summary>
    public bool Init()
    {
        mPlayerName = LocalDataManager.GetString("player_name", string.Empty);
        mPassword = LocalDataManager.GetString("player_password", string.Empty);
        mNickname = LocalDataManager.GetString("player_nickname", string.Empty);
        mAvatarId = LocalDataManager.GetInt("player_avatar_id", 0);
        return true;
    }
    private long mNextAdTime;
    public long nextAdTime
    {
        get { return mNextAdTime; }
        set { mNextAdTime = value; }
    }

    private string mSession;
    private int mId;

    private string mRewardInfo;
    private long mTimeForReward;
    
    private string mPlayerName;
    private string mPassword;
    private string mNickname;
    private int mAvatarId;
    private int mCWRanking;
    private List<CWLadderItemData> mEnemys;
    /// <summary>
    /// Starts at 6 until something assigns minManagerCountForReward; it is not persisted.
    /// </summary>
    private int mAdMinManagerCounter = 6;
    public int id
    {
        get { return mId; }
        set { mId = value; }
    }

    /// <summary>
    /// A null or empty session counts as logged out, whatever id holds.
    /// </summary>
    public bool IsLogin()
    {
        return !string.IsNullOrEmpty(mSession);
    }

    public string playerName
    {
        get { return mPlayerName; }
        set
        {
            mPlayerName = value;
            LocalDataManager.SetString("player_name", mPlayerName);
        }
    }

    public string password
    {
        get { return mPassword; }
        set
        {
            mPassword = value;
            LocalDataManager.SetString("player_password", mPassword);
        }
    }

    public string nickname
    {
        get { return mNickname; }
        set
        {
            mNickname = value;
            LocalDataManager.SetString("player_nickname", mNickname);
            Messenger.Broadcast(EventType.E_UPDATE_PLAYER_INFO);
        }
    }

    public int avatarId
    {
        get { return mAvatarId; }
        set
        {
            mAvatarId = value;
            LocalDataManager.SetInt("player_avatar_id", mAvatarId);
            Messenger.Broadcast(EventType.E_UPDATE_PLAYER_INFO);
        }
    }

    public string session
    {
        get
        {
            return mSession;
        }
        set
        {
            mSession = value;
        }
    }

    public string rewardInfo
    {
        get
        {
            return mRewardInfo;
        }
        set
        {
            mRewardInfo = value;
        }
    }

    public long rewardTime
    {
        get
        {
            return mTimeForReward;
        }
        set
        {
            mTimeForReward = value;
        }
    }

    public int minManagerCountForReward
    {
        get { return mAdMinManagerCounter; }
        set { mAdMinManagerCounter = value; }
    }

    public int CWRanking
    {
        get { return mCWRanking; }
        set { mCWRanking = value; }
    }

    /// <summary>
    /// The setter stores the caller's list itself, so RemoveEnemy edits that same list.
    /// </summary>
    public List<CWLadderItemData> enemy
    {
        get { return mEnemys; }
        set { mEnemys = value; }
    }

    /// <summary>
    /// Returns false when no list has been assigned; otherwise it matches on CWLadderItemData.id.
    /// </summary>
    public bool HasEnemey(int id)
    {
        if (mEnemys != null)
        {
            foreach (CWLadderItemData data in mEnemys)
            {
                if (data.id == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Removes only the first entry with this id. The break is required: changing a List&lt;T&gt;
    /// during foreach makes the next MoveNext throw InvalidOperationException.
    /// </summary>
    public void RemoveEnemy(int id)
    {
        if (mEnemys != null)
        {
            foreach (CWLadderItemData data in mEnemys)
            {
                if (data.id == id)
                {
                    mEnemys.Remove(data);
                    break;
                }
            }
        }
    }
    
}
