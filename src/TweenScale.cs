using UnityEngine;

/// <summary>
/// Tweens the RectTransform's localScale, setting it at start and on every frame.
/// </summary>
public class TweenScale:Tween {
    protected override Vector3 Current(){
        return rt.localScale;
    }
    protected override void UpdateMe(Vector3 v){
        rt.localScale=v;
    }
    protected override void Init(Vector3 v){
        rt.localScale=v;
    }
}
