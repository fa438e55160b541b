using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;

// The object "FB": the scores panel of the main menu, filled from the leaderboard
// service, and the friends' markers the game shows a pop-up for when passed.
public class UIHandler : MonoBehaviour
{
    /// <summary>
    /// One friend's fbid and marker, copied from their score entry by FriendsReceived.
    /// </summary>
    public class FriendMarker
    {
        public string fbid;
        public int marker;
    }

    // the friends, fewest markers first
    public static List<FriendMarker> friends_marker = new List<FriendMarker>();

    // the panel's rows, top first, each with FBImage (UITexture), NameLabel, RankLabel and ScoreLabel;
    // testscroll moves them and shows the other entries of ImageList in them
    public GameObject[] _rows;

    public List<leaderboardUserInfo> ImageList = new List<leaderboardUserInfo>();

    // where the scene put the scroll view and its rows: each fill starts there, the first entry on top
    Vector3 _viewPosition;
    Vector3[] _rowPositions;

    /// <summary>
    /// The most entries on screen at once, one per row.
    /// </summary>
    public int limit
    {
        get { return _rows.Length; }
    }

    void Start()
    {
        // Needs at least one row, with all rows under one parent, the scroll view. These positions
        // are read before anything scrolls, so Fill can reset to them.
        _viewPosition = _rows[0].transform.parent.localPosition;
        _rowPositions = new Vector3[_rows.Length];
        for (int i = 0; i < _rows.Length; i++)
        {
            _rowPositions[i] = _rows[i].transform.localPosition;
        }
        FB.GetFriendsScores(FriendsReceived);
        FB.GetPicture("me", MyPictureReceived);
    }

    // the player's own picture, kept as user.png, which userImage shows
    void MyPictureReceived(PictureResult result)
    {
        if (result.Texture == null)
        {
            return;
        }
        File.WriteAllBytes(Application.persistentDataPath + "/user.png", result.Texture.EncodeToPNG());
        Messenger.Broadcast<string>(GameMessage.IMAGE_FETCHED, GameMessage.IMAGE_FETCHED);
    }

    void FriendsReceived(ScoresResult result)
    {
        // Cleared first so a second reply replaces the list instead of doubling it.
        friends_marker.Clear();
        foreach (ScoreEntry friend in result.Scores)
        {
            friends_marker.Add(new FriendMarker { fbid = friend.fbid, marker = friend.marker });
        }
        friends_marker.Sort((a, b) => a.marker.CompareTo(b.marker));
    }

    // the player's own submitted scores
    public void MeSelected()
    {
        FB.GetMyScores(result => Fill(result.Scores));
    }

    // the player's best score among the friends' scores
    public void LeaderBoardSelected()
    {
        FB.GetMyScores(mine => FB.GetFriendsScores(friends =>
        {
            List<ScoreEntry> entries = new List<ScoreEntry>(friends.Scores);
            if (mine.Scores.Count > 0)
            {
                // Highest first, so only the player's best score joins the friends.
                mine.Scores.Sort((a, b) => b.score.CompareTo(a.score));
                entries.Add(mine.Scores[0]);
            }
            Fill(entries);
        }));
    }

    // the friends' scores
    public void LeaderBoardSelectedFB()
    {
        FB.GetFriendsScores(result => Fill(result.Scores));
    }

    public void back()
    {
        Clear();
    }

    void Fill(List<ScoreEntry> entries)
    {
        // Destroys the previous entries' objects; without it ImageList would keep every earlier
        // fill.
        Clear();
        entries.Sort((a, b) => b.score.CompareTo(a.score));

        for (int i = 0; i < entries.Count; i++)
        {
            GameObject image = new GameObject("Entry" + i);
            image.transform.parent = transform;
            // Inactive: each entry object only holds a texture and the text, and the rows show
            // them.
            image.SetActive(false);
            image.AddComponent<UITexture>();

            leaderboardUserInfo info = image.AddComponent<leaderboardUserInfo>();
            info.Image = image;
            info.name = entries[i].name;
            info.score = entries[i].score.ToString();
            // Rank is the 1-based place after sorting; equal scores still get different ranks.
            info.rank = (i + 1).ToString();
            ImageList.Add(info);
            // info is declared inside the loop, so each reply updates its own entry.
            FB.GetPicture(entries[i].fbid, picture => PictureReceived(info, picture.Texture));
        }

        _rows[0].transform.parent.localPosition = _viewPosition;
        testscroll.topEntry = 0;
        for (int i = 0; i < _rows.Length; i++)
        {
            _rows[i].transform.localPosition = _rowPositions[i];
            // With 5 rows and 3 entries, rows 3 and 4 are hidden.
            _rows[i].SetActive(i < ImageList.Count);
            if (i < ImageList.Count)
            {
                Transform row = _rows[i].transform;
                row.FindChild("FBImage").GetComponent<UITexture>().mainTexture = ImageList[i].Image.GetComponent<UITexture>().mainTexture;
                row.FindChild("NameLabel").GetComponent<UILabel>().text = ImageList[i].name;
                row.FindChild("RankLabel").GetComponent<UILabel>().text = ImageList[i].rank;
                row.FindChild("ScoreLabel").GetComponent<UILabel>().text = ImageList[i].score;
            }
        }
    }

    // a picture may come after the rows were filled, or after the entry was cleared
    void PictureReceived(leaderboardUserInfo info, Texture2D picture)
    {
        // A cleared entry's component was destroyed with its object, so it compares equal to null.
        if (info == null)
        {
            return;
        }
        info.Image.GetComponent<UITexture>().mainTexture = picture;
        foreach (GameObject row in _rows)
        {
            // Matched by rank text, since scrolling may have put the entry in any row.
            if (row.activeSelf && row.transform.FindChild("RankLabel").GetComponent<UILabel>().text == info.rank)
            {
                row.transform.FindChild("FBImage").GetComponent<UITexture>().mainTexture = picture;
            }
        }
    }

    void Clear()
    {
        foreach (leaderboardUserInfo info in ImageList)
        {
            Destroy(info.Image);
        }
        ImageList.Clear();
    }
}
