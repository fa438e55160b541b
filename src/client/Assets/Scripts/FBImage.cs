using Facebook.Unity;
using UnityEngine;

// A person's picture from the social service, shown in this object's UITexture
// (the friend that was just passed).
public class FBImage : MonoBehaviour
{
    private string fbid;

    public void Fetchimage(string fbid, int n)
    {
        this.fbid = fbid;
    }

    public void StartThreadForImageFetct()
    {
        FB.GetPicture(fbid, ImageFetched);
    }

    void ImageFetched(PictureResult result)
    {
        GetComponent<UITexture>().mainTexture = result.Texture;
    }
}
