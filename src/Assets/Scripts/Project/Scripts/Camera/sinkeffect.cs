using UnityEngine;

public class sinkeffect : MonoBehaviour
{
	private GameLogic _gameLogic;

	public GameObject _playerCamera;

	private float _timeFromWhichLifeIsAboutToEndStarted;

	private bool _initialPrepationDone;

	private void Awake()
	{
		this._gameLogic = (GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic);
	}

	private void InitialPreprationDone()
	{
		base.transform.parent.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		this._initialPrepationDone = true;
	}

	private void Update()
	{
		bool flag = base.transform.parent.position.y < -0.34;
		if (flag)
		{
			bool flag2 = this._gameLogic.gameState == GameState.LIFEISABOUTTOEND;
			if (flag2)
			{
				this._timeFromWhichLifeIsAboutToEndStarted += Time.deltaTime;
				bool flag3 = this._timeFromWhichLifeIsAboutToEndStarted > 5f;
				if (flag3)
				{
					bool flag4 = !this._initialPrepationDone;
					if (flag4)
					{
						this.InitialPreprationDone();
					}
					Vector3 position = base.transform.position;
					position.y -= Time.deltaTime * 0.05f;
					base.transform.position = position;
					this._playerCamera.transform.position = position;
					bool flag5 = base.transform.position.y < -0.6;
					if (flag5)
					{
						base.transform.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				this._timeFromWhichLifeIsAboutToEndStarted = 0f;
			}
		}
	}

	private void OnEnable()
	{
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		base.transform.localPosition = localPosition;
	}
}
