using UnityEngine;

/// <summary>
/// Tweens sizeDelta. Assigning to this Vector2 drops the z component of the interpolated vector.
/// </summary>
public class TweenSize:Tween {
    protected override Vector3 Current(){
        return rt.sizeDelta;
    }
    protected override void UpdateMe(Vector3 v){
        rt.sizeDelta=v;
    }
    protected override void Init(Vector3 v){
        rt.sizeDelta=v;
    }
}
