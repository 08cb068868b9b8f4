/*
 * Tweens the RectTransform's anchoredPosition, which Current also reads for the fromCurrent and
 * toCurrent options.
 */
using UnityEngine;

public class TweenPosition:Tween {
    protected override Vector3 Current(){
        return rt.anchoredPosition;
    }
    protected override void UpdateMe(Vector3 v){
        rt.anchoredPosition=v;
    }
    protected override void Init(Vector3 v){
        rt.anchoredPosition=v;
    }
}
