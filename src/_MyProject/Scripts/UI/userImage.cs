/*
 * Shows the player's picture on this object's UITexture, decoding into one reused Texture2D. On
 * enable it loads user.png from the persistent data path, or falls back to avatar.png from
 * streaming assets. When IMAGE_FETCHED is broadcast it reloads user.png. The listener lives from
 * Awake to OnDestroy, so it reacts even while disabled.
 */
using System.IO;
using UnityEngine;

public class userImage :MonoBehaviour
{
	// the one texture the pictures are loaded into
	Texture2D texture;

	// Use this for initialization
	void Awake ()
	{
		Messenger.AddListener<string>(GameMessage.IMAGE_FETCHED,ImageFetched);
		// A 1x1 placeholder; LoadImage resizes it to the decoded image.
		texture = new Texture2D(1, 1);
	}
	
	void OnEnable ()
	{
		string filePath = Application.persistentDataPath+"/user.png";
		
		string soloFile = Application.streamingAssetsPath+"/avatar.png";
		
		if  (File.Exists(filePath))
		{
			byte[] bytes = File.ReadAllBytes(filePath);
			texture.LoadImage(bytes);
			base.gameObject.GetComponent<UITexture>().mainTexture = texture;
		}
		else if(File.Exists(soloFile))
		{
			byte[] bytes = File.ReadAllBytes(soloFile);
			texture.LoadImage(bytes);
			base.gameObject.GetComponent<UITexture>().mainTexture = texture;
		}
	}
	
	public void ImageFetched(string state)
	{
		// Acts only when the broadcast string equals IMAGE_FETCHED; if user.png is absent, the
		// current picture is kept.
		switch(state)
		{
		case GameMessage.IMAGE_FETCHED:
			
			string filePath = Application.persistentDataPath+"/user.png";
		
			if  (File.Exists(filePath))
			{
				byte[] bytes = File.ReadAllBytes(filePath);
				texture.LoadImage(bytes);
				base.gameObject.GetComponent<UITexture>().mainTexture = texture;
				
			}
			break;
		}
	}
	
	void OnDestroy ()
	{
		Messenger.RemoveListener<string>(GameMessage.IMAGE_FETCHED,ImageFetched);

	}
}
