using UnityEngine;

public class testscroll : MonoBehaviour
{
	private UIHandler handler;

	public static int i;

	private void Awake()
	{
		this.handler = GameObject.Find("FB").GetComponent<UIHandler>();
	}

	private void OnTriggerEnter(Collider other)
	{
		bool flag = other.GetComponent<Collider>().tag == "trap" && base.transform.name == "ColliderDown";
		if (flag)
		{
			bool flag2 = testscroll.i > 0;
			if (flag2)
			{
				GameObject gameObject = other.transform.FindChild("FBImage").gameObject;
				UILabel component = other.transform.FindChild("NameLabel").GetComponent<UILabel>();
				UILabel component2 = other.transform.FindChild("RankLabel").GetComponent<UILabel>();
				UILabel component3 = other.transform.FindChild("ScoreLabel").GetComponent<UILabel>();
				gameObject.GetComponent<UITexture>().mainTexture = this.handler.ImageList[testscroll.i - 1].Image.GetComponent<UITexture>().mainTexture;
				component.text = this.handler.ImageList[testscroll.i - 1].name;
				component3.text = this.handler.ImageList[testscroll.i - 1].score;
				component2.text = this.handler.ImageList[testscroll.i - 1].rank;
				other.gameObject.transform.localPosition = new Vector3(other.gameObject.transform.localPosition.x, other.gameObject.transform.localPosition.y + 317f, other.gameObject.transform.localPosition.z);
				testscroll.i--;
			}
		}
		else
		{
			bool flag3 = other.GetComponent<Collider>().tag == "trap" && base.transform.name == "ColliderUp" && this.handler.limit + testscroll.i < this.handler.ImageList.Count;
			if (flag3)
			{
				GameObject gameObject2 = other.transform.FindChild("FBImage").gameObject;
				UILabel component4 = other.transform.FindChild("NameLabel").GetComponent<UILabel>();
				UILabel component5 = other.transform.FindChild("RankLabel").GetComponent<UILabel>();
				UILabel component6 = other.transform.FindChild("ScoreLabel").GetComponent<UILabel>();
				component4.text = this.handler.ImageList[this.handler.limit + testscroll.i].name;
				component6.text = this.handler.ImageList[this.handler.limit + testscroll.i].score;
				component5.text = this.handler.ImageList[this.handler.limit + testscroll.i].rank;
				gameObject2.GetComponent<UITexture>().mainTexture = this.handler.ImageList[this.handler.limit + testscroll.i].Image.GetComponent<UITexture>().mainTexture;
				other.gameObject.transform.localPosition = new Vector3(other.gameObject.transform.localPosition.x, other.gameObject.transform.localPosition.y - 320f, other.gameObject.transform.localPosition.z);
				testscroll.i++;
			}
		}
	}
}
