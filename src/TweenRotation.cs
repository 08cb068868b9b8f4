/*
 * Tweens local rotation as Euler angles through Quaternion.Euler. Current returns eulerAngles,
 * which Unity reports in the 0–360 range.
 */
using UnityEngine;

public class TweenRotation:Tween{
    protected override Vector3 Current(){
        return rt.localRotation.eulerAngles;
    }
    protected override void UpdateMe(Vector3 v){
        rt.localRotation=Quaternion.Euler(v);
    }
    protected override void Init(Vector3 v){
        rt.localRotation=Quaternion.Euler(v);
    }
}
