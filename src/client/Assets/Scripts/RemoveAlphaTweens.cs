/*
 * On each enable, destroys all TweenAlpha components here and makes the sprite fully opaque,
 * keeping its colour.
 */
using UnityEngine;

public class RemoveAlphaTweens : MonoBehaviour {

	void OnEnable () {
        TweenAlpha[] tAlpha = GetComponents<TweenAlpha>();
        for(int i = 0; i < tAlpha.Length; i++) {
            Destroy(tAlpha[i]);
        }
        UISprite sprite = GetComponent<UISprite>();
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
	}
}
