/*
 * Sinks the player's object and the camera after the game has stayed in the life-about-to-end
 * state for five seconds while the parent is below y -0.34. The descent first freezes the parent
 * rigidbody's rotation, then lowers both objects each frame until this one is hidden.
 */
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
		if (base.transform.parent.position.y < -0.34)
		{
			if (this._gameLogic.gameState == GameState.LIFEISABOUTTOEND)
			{
				this._timeFromWhichLifeIsAboutToEndStarted += Time.deltaTime;
				if (this._timeFromWhichLifeIsAboutToEndStarted > 5f)
				{
					if (!this._initialPrepationDone)
					{
						this.InitialPreprationDone();
					}
					Vector3 position = base.transform.position;
					// At 0.05 units per second, dropping a further 0.26 takes about 5.2 seconds
					// before the -0.6 cutoff deactivates the object.
					position.y -= Time.deltaTime * 0.05f;
					base.transform.position = position;
					this._playerCamera.transform.position = position;
					if (base.transform.position.y < -0.6)
					{
						base.transform.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// The timer resets only when the state changes while the parent is below the
				// threshold; rising above -0.34 just pauses it.
				this._timeFromWhichLifeIsAboutToEndStarted = 0f;
			}
		}
	}

	private void OnEnable()
	{
		// Each time the object is re-enabled, its local position is reset, which undoes the
		// sinking offset from the previous life.
		base.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
