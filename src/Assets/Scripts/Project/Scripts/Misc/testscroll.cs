/*
 * Recycles a fixed set of leaderboard rows as they scroll. When a row tagged "trap" enters the
 * "ColliderDown" trigger, it takes the data of the entry above the visible window and jumps up;
 * when it enters the "ColliderUp" trigger, it takes the entry just below the window and jumps
 * down. Row data comes from the UIHandler found on the "FB" object, whose limit is the window
 * size.
 */
using UnityEngine;

public class testscroll : MonoBehaviour
{
	private UIHandler handler;

	/// <summary>
	/// Static, so the up and down collider instances share one index of the first entry shown.
	/// </summary>
	public static int topEntry;

	private void Awake()
	{
		this.handler = GameObject.Find("FB").GetComponent<UIHandler>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Collider>().tag == "trap" && base.transform.name == "ColliderDown")
		{
			// Moving up stops at the first entry. For example, with topEntry 2, the row is filled
			// from ImageList[1] and moved up 317 units, and topEntry becomes 1.
			if (testscroll.topEntry > 0)
			{
				GameObject image = other.transform.FindChild("FBImage").gameObject;
				UILabel nameLabel = other.transform.FindChild("NameLabel").GetComponent<UILabel>();
				UILabel rankLabel = other.transform.FindChild("RankLabel").GetComponent<UILabel>();
				UILabel scoreLabel = other.transform.FindChild("ScoreLabel").GetComponent<UILabel>();
				image.GetComponent<UITexture>().mainTexture = this.handler.ImageList[testscroll.topEntry - 1].Image.GetComponent<UITexture>().mainTexture;
				nameLabel.text = this.handler.ImageList[testscroll.topEntry - 1].name;
				scoreLabel.text = this.handler.ImageList[testscroll.topEntry - 1].score;
				rankLabel.text = this.handler.ImageList[testscroll.topEntry - 1].rank;
				other.gameObject.transform.localPosition = new Vector3(other.gameObject.transform.localPosition.x, other.gameObject.transform.localPosition.y + 317f, other.gameObject.transform.localPosition.z);
				testscroll.topEntry--;
			}
		}
		else
		{
			// Moving down stops when limit + topEntry reaches the list length. With limit 5,
			// topEntry 0 and eight entries, the row is filled from ImageList[5] and moved down 320
			// units, and topEntry becomes 1.
			if (other.GetComponent<Collider>().tag == "trap" && base.transform.name == "ColliderUp" && this.handler.limit + testscroll.topEntry < this.handler.ImageList.Count)
			{
				GameObject image = other.transform.FindChild("FBImage").gameObject;
				UILabel nameLabel = other.transform.FindChild("NameLabel").GetComponent<UILabel>();
				UILabel rankLabel = other.transform.FindChild("RankLabel").GetComponent<UILabel>();
				UILabel scoreLabel = other.transform.FindChild("ScoreLabel").GetComponent<UILabel>();
				nameLabel.text = this.handler.ImageList[this.handler.limit + testscroll.topEntry].name;
				scoreLabel.text = this.handler.ImageList[this.handler.limit + testscroll.topEntry].score;
				rankLabel.text = this.handler.ImageList[this.handler.limit + testscroll.topEntry].rank;
				image.GetComponent<UITexture>().mainTexture = this.handler.ImageList[this.handler.limit + testscroll.topEntry].Image.GetComponent<UITexture>().mainTexture;
				other.gameObject.transform.localPosition = new Vector3(other.gameObject.transform.localPosition.x, other.gameObject.transform.localPosition.y - 320f, other.gameObject.transform.localPosition.z);
				testscroll.topEntry++;
			}
		}
	}
}
