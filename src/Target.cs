/*
 * A spawned target that always turns to face the main camera, can slide back and forth along one
 * random axis, and on a mouse click applies a score, time, bonus or malus effect chosen by its
 * type. Init picks the axis and widens the box collider, StartMoving picks the first leg, and
 * Update then advances the motion each frame, holding it still while the freeze bonus is on.
 * Update also checks whether the scale-up and freeze bonuses, kept on the shared Player and
 * ValuesManager singletons, have run past their time and clears them. Deleted and Visible tie the
 * spawner-facing state to the GameObject's active flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Target : MonoBehaviour, ObjectSpawner<Target>.ISpawnable {
    /// <summary>
    /// Starts true, so a new instance counts as deleted until something sets Deleted to false.
    /// </summary>
    private bool _Deleted = true;
    /// <summary>
    /// Home point of the motion: Init builds both endpoints around it and StartMoving starts the
    /// first leg from it.
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// Init uses half of this on the chosen axis as the travel distance, so a scaled-up or
    /// scaled-down target that is initialised again travels further or less far.
    /// </summary>
    public Vector3 scale;
    public Quaternion rotation;
    public TargetType type;

    /// <summary>
    /// The two ends of the back-and-forth path, written by Init.
    /// </summary>
    private Vector3 positionMoving1;
    private Vector3 positionMoving2;

    /// <summary>
    /// Holds the collider size seen on the first Init; Vector3.zero means it has not been captured
    /// yet. Later Init calls double from this size rather than from the current one, so a (1,1,1)
    /// collider on axis 0 becomes (2,1,1) every time, not (4,1,1).
    /// </summary>
    private Vector3 FirstColliderSize = Vector3.zero;

    private bool _Visible;
    /// <summary>
    /// Set when Init draws axis 3; Update then skips all motion for this target.
    /// </summary>
    private bool willnotmove = false;

    /// <summary>
    /// Displacement for the current leg. Update adds a fraction of it to positionDepart.
    /// </summary>
    private Vector3 direction;
    private float startTime = 0f;
    private float moveDuration = 0f;

    private bool isMoving = false;
    private Vector3 positionDepart;

    /// <summary>
    /// Renderers of the first two children, fetched once in UpdateMaterial and reused.
    /// </summary>
    private MeshRenderer myMat;
    private MeshRenderer myMat2;

    public bool Deleted
    {
        // Setting Deleted also sets Visible to the opposite, so deleting deactivates the
        // GameObject and undeleting activates it.
        set
        {
            _Deleted = value;
            Visible = !_Deleted;

        }

        get
        {
            return _Deleted;
        }
    }

    public bool Visible
    {
        set
        {
            // SetActive is called only on a change. _Visible starts false, so a first assignment
            // of false does not touch the GameObject.
            if (_Visible != value)
            {
                _Visible = value;
                gameObject.SetActive(_Visible);
            }
        }

        get
        {
            return _Visible;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so axis is 0 to 3. Values 0, 1 and 2 put
    /// the endpoints at plus and minus half the scale on x, y or z and double the collider on that
    /// axis so the click area covers the travel. Value 3 keeps the target still with the collider
    /// at its first size. Example: position (0,0,0), scale (2,2,2), axis 1 gives endpoints (0,1,0)
    /// and (0,-1,0). Position and scale must be set before this runs.
    /// </summary>
    public void Init()
    {
        willnotmove = false;
        int axis = UnityEngine.Random.Range(0, 4);
        if (FirstColliderSize == Vector3.zero)
        {
            FirstColliderSize = GetComponent<BoxCollider>().size;
        }
        Vector3 boxColliderModifSize = FirstColliderSize;

        float x = boxColliderModifSize.x;
        float y = boxColliderModifSize.y;
        float z = boxColliderModifSize.z;


        
        

        if (axis == 0) {
            float modif = (scale.x*0.5f);
            positionMoving1 = new Vector3(position.x+modif, position.y, position.z);
            positionMoving2 = new Vector3(position.x-modif, position.y, position.z);

            x *= 2f;
        }
        if (axis == 1)
        {
            float modif = (scale.y * 0.5f);
            positionMoving1 = new Vector3(position.x, position.y+modif, position.z);
            positionMoving2 = new Vector3(position.x, position.y-modif, position.z);

            y *= 2f;
        }
        if (axis == 2)
        {
            float modif = (scale.z * 0.5f);
            positionMoving1 = new Vector3(position.x, position.y, position.z+modif);
            positionMoving2 = new Vector3(position.x, position.y, position.z-modif);

            z *= 2f;
        }
        if (axis == 3)
        {
            willnotmove = true;
        }


        GetComponent<BoxCollider>().size = new Vector3(x, y, z);
    }

    public void StartMoving()
    {
        // Yields 0 or 1, so each endpoint is equally likely as the first destination. The first
        // leg runs from position to one endpoint, half the span, in the same time later full legs
        // take.
        int RndNuber = UnityEngine.Random.Range(0, 2);
        if (RndNuber == 0)
        {
            direction = positionMoving1 - position;
        }
        else {
            direction = positionMoving2 - position;
        }

        startTime = Time.time;
        // Seconds per leg before the speed malus divides it.
        moveDuration = 2f;


        positionDepart = position;
        isMoving = true;
    }

    public void StopMoving()
    {
        isMoving = false;
    }

    private void Update()
    {
        // Runs every frame, whether or not the target moves.
        transform.LookAt(Camera.main.gameObject.transform.position);

        if (isMoving == true && willnotmove == false) {

            // While frozen the leg's start moves on by the frame's time, so the target holds its
            // place; the bonus-expiry checks below still run.
            if (ValuesManager.Instance.freezeBonusActivated == true)
            {
                startTime += Time.deltaTime;
            }
            else {
                float speedMalusMilti = 1f;
                if (ValuesManager.Instance.speedItemMalusActivated == true)
                {
                    // The multiplier divides the leg time: with 2, a 2 second leg takes 1 second.
                    speedMalusMilti = ValuesManager.Instance.SpeedItemMalusMultiplicator;
                }
                
                // Fraction of the current leg that is done. Example: 1.5 seconds into a 2 second
                // leg gives 0.75. The clamps below keep the target from going past the endpoint.
                float s = (Time.time - startTime) / (moveDuration / speedMalusMilti);

                if (s < 0.0f) {
                    s = 0.0f;
                }

                if (s > 1.0f) {
                    s = 1.0f;
                }

                Vector3 actualPosition = positionDepart+(s * direction);

                transform.localPosition = actualPosition;


                // At the end of a leg the direction becomes the full span toward the other
                // endpoint, and the new leg starts from here. Arriving at positionMoving1 heads to
                // positionMoving2; any other arrival heads to positionMoving1.
                if (s >= 1.0f) {

                    if (actualPosition == positionMoving1)
                    {
                        direction = positionMoving2 - positionMoving1;
                    }else {
                        direction = positionMoving1 - positionMoving2;
                    }

                    startTime = Time.time;
                    positionDepart = actualPosition;
                }


            }
        }

        // These checks run only in extendable-bonus mode; otherwise ScaleMeUp ends the scale bonus
        // with its own timer. Each active Target runs them every frame.
        if (ValuesManager.Instance.CanExtendBonusTime)
        {
            float timeNow = Time.time;
            // The bonus ends once the elapsed time reaches BonusDuration plus BonusLevel.val plus
            // the earned extension, for example 5 + 2 + 1 = 8 seconds after scaleUpStart.
            // checkScaleUpEnd stays true for 0.05 seconds more, so every Target whose Update runs
            // in that window also scales itself back.
            if (Player.Instance.checkScaleUpEnd == true && (timeNow-Player.Instance.scaleUpStart) >= (ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val + Player.Instance.TargetScaleUpExtension))
            {
                ScaleMeToNormal();
                Invoke("stopScaleUp", 0.05f);
            }

            // The freeze flags and extension are cleared at once, so motion resumes on the next
            // frame.
            if (Player.Instance.checkFreezeMoveEnd == true && (timeNow - Player.Instance.freezeMoveStart) >= (ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val + Player.Instance.FreezeMoveExtension))
            {
                Player.Instance.checkFreezeMoveEnd = false;
                Player.Instance.FreezeMoveExtension = 0;
                ValuesManager.Instance.freezeBonusActivated = false;
                Invoke("stopFreeze", 0.05f);
            }
        }
    }

    /// <summary>
    /// Called through Invoke 0.05 seconds after the scale-up expiry is detected; it ends the window
    /// and drops the extension.
    /// </summary>
    private void stopScaleUp() {
        Player.Instance.checkScaleUpEnd = false;
        Player.Instance.TargetScaleUpExtension = 0;
    }

    private void stopFreeze()
    {
        Player.Instance.checkFreezeMoveEnd = false;
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// A click is ignored if the target is already deleted, SurchauffeBar refuses the shot, the
    /// player is not in game, is paused or is in the tutorial.
    /// </summary>
    private void OnMouseDown()
    {

        
        if (Deleted || !SurchauffeBar.Instance.canShot() || !Player.Instance.isInGame || Player.Instance.IsPaused || Player.Instance.inTuto)
            return;

        SoundManager.ins.PlayDestroyTarget();

        SurchauffeBar.Instance.touchedSomething = true;
        Player.Instance.DrawLazerShot(gameObject.transform.localPosition);
        SurchauffeBar.Instance.Shot();
        Player.Instance.TargetHit(type);

        if (ValuesManager.Instance.CanExtendBonusTime) {
            Player.Instance.AddExtensionToBonusIfNeeded();
        }

        // Marked deleted, which also deactivates it, before the type effect runs, so a second
        // click in the meantime is ignored.
        Deleted = true;

        // The normal type gets no feedback text. Every other listed type shows its
        // GetFeedbackString text first and then applies its effect.
        switch (type)
        {
            case TargetType.normal:
                TargetKilled();
                break;
            case TargetType.TimeTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                TimeTargetKilled();
                break;
            case TargetType.ScaleTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                ScaleTargetKilled();
                break;
            case TargetType.ScoreTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                ScoreTargetKilled();
                break;
            case TargetType.FreezeTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                FreezeTargetKilled();
                break;
            case TargetType.StopTimeTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                StopTimeTargetKilled();
                break;
            case TargetType.SlowCamTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                SlowCamTargetKilled();
                break;
            case TargetType.IncreaseItemMove:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                IncreateItemMoveTargetKilled();
                break;
            case TargetType.Surchauffe:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                SurchauffeTargetKilled();
                break;
            case TargetType.ScaleDownTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                ScaleDownTargetKilled();
                break;
            case TargetType.LoseTimeTarget:
                HudManager.Instance.SetFeedBack(GetFeedbackString());
                LoseTimeTargetKilled();
                break;
        }


        // These five types are the malus ones, and each also calls DromVolumeForMalus.
        if (type == TargetType.IncreaseItemMove || type == TargetType.LoseTimeTarget ||
            type == TargetType.ScaleDownTarget || type == TargetType.SlowCamTarget ||
            type == TargetType.Surchauffe)
        {
            SoundManager.ins.DromVolumeForMalus();
        }


        // Particle effect placed at the target's spot and destroyed after 4 seconds.
        GameObject part = Instantiate(ValuesManager.Instance.partPrefab) as GameObject;
        part.transform.localScale = Vector3.one;
        part.transform.localPosition = transform.localPosition;

        Destroy(part, 4f);
    }

    /// <summary>
    /// In a combo the score adds ComboBonusPoints times (ComboLevel.val + 1), so level 0 still adds
    /// one share. Example: 10 + 5 × (2 + 1) = 25. Only this path calls IncrementBonusSpeed.
    /// </summary>
    private void TargetKilled()
    {
        if (Player.Instance.isInCombo)
        {

            Player.Instance.Score += ValuesManager.Instance.TargetScoreBonus + ValuesManager.Instance.ComboBonusPoints * (ValuesManager.Instance.ComboLevel.val + 1);
        }
        else
        {
            Player.Instance.Score += ValuesManager.Instance.TargetScoreBonus;
        }

        Player.Instance.timer.addTime(ValuesManager.Instance.TargetTimeBonus);
        Player.Instance.IncrementBonusSpeed();
    }

    /// <summary>
    /// Scores like a normal target but adds the special time bonus, and does not call
    /// IncrementBonusSpeed.
    /// </summary>
    private void TimeTargetKilled()
    {

        if (Player.Instance.isInCombo)
        {
            Player.Instance.Score += ValuesManager.Instance.TargetScoreBonus + ValuesManager.Instance.ComboBonusPoints * (ValuesManager.Instance.ComboLevel.val + 1);
        }
        else
        {
            Player.Instance.Score += ValuesManager.Instance.TargetScoreBonus;
        }

        Player.Instance.timer.addTime(ValuesManager.Instance.TargetSpecialTimeBonus);
        Sounds.sfx_moretime.Play(1f, 1f, false);
    }

    /// <summary>
    /// Adds the special score, plus the same combo share, with the normal time bonus.
    /// </summary>
    private void ScoreTargetKilled()
    {
        if (Player.Instance.isInCombo)
        {
            Player.Instance.Score += ValuesManager.Instance.TargetSpecialScoreBonus + ValuesManager.Instance.ComboBonusPoints * (ValuesManager.Instance.ComboLevel.val + 1);
        }
        else
        {
            Player.Instance.Score += ValuesManager.Instance.TargetSpecialScoreBonus;
        }

        Player.Instance.timer.addTime(ValuesManager.Instance.TargetTimeBonus);
        Sounds.sfx_moreScore.Play(1f, 1f, false);
    }
    

    /// <summary>
    /// Gives no score and adds TargetSpecialTimeDownMalus through the same addTime call the bonuses
    /// use.
    /// </summary>
    private void LoseTimeTargetKilled()
    {
        SoundManager.ins.PLayMalusTime();
        Player.Instance.timer.addTime(ValuesManager.Instance.TargetSpecialTimeDownMalus); 
    }

    /// <summary>
    /// Records the start only in extendable mode, where Update's expiry check uses it. The duration
    /// passed to ScaleMeUp matters only when that mode is off.
    /// </summary>
    private void ScaleTargetKilled()
    {
        
        if (ValuesManager.Instance.CanExtendBonusTime)
        {
            Player.Instance.checkScaleUpEnd = true;
            Player.Instance.scaleUpStart = Time.time;
        }

        TargetKilled();
        ValuesManager.Instance.StartScaleBonus();

        // Every target in the activated sectors is scaled; sectors with a null target list are
        // skipped.
        List<Curve.Sector> lst = Player.Instance.curve.GetActivatedSectors();
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].targets == null)
                continue;

            for (int j = 0; j < lst[i].targets.Count; j++)
            {
                lst[i].targets[j].ScaleMeUp(ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val);
            }
        }     
    }

    /// <summary>
    /// Gives no score or time. Every target in the activated sectors shrinks for MalusDuration,
    /// whatever the bonus mode.
    /// </summary>
    private void ScaleDownTargetKilled()
    {
        List<Curve.Sector> lst = Player.Instance.curve.GetActivatedSectors();
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].targets == null)
                continue;

            for (int j = 0; j < lst[i].targets.Count; j++)
            {
                lst[i].targets[j].ScaleMeDown(ValuesManager.Instance.MalusDuration);
            }
        }
    }

    /// <summary>
    /// Counts as a normal kill before the freeze starts. Update then holds motion while
    /// freezeBonusActivated is true.
    /// </summary>
    private void FreezeTargetKilled()
    {
        TargetKilled();

        ValuesManager.Instance.StartFreezeBonus();
    }

    private void StopTimeTargetKilled()
    {
        TargetKilled();
        Player.Instance.StopTimeActivated();
    }

    /// <summary>
    /// Spawns eight clones two units away on a square around position: four straight offsets and
    /// four diagonal ones at (±2, ±2). Each is made live and given a timed end by SetClone.
    /// </summary>
    private void CloneTargetKilled()
    {
        Target t;
        Vector3 clonePosition;

        #region positions

        clonePosition = position + 2 * Vector3.up;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2 * Vector3.down;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2*Vector3.right;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2*Vector3.left;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2 * Vector3.up + 2 * Vector3.left;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2 * Vector3.up + 2 * Vector3.right;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2 * Vector3.down + 2 * Vector3.left;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        clonePosition = position + 2 * Vector3.down + 2 * Vector3.right;
        t = (Target)Instantiate(ValuesManager.Instance.targetPrefab, clonePosition, Quaternion.identity);
        t.SetClone();

        #endregion
    }

    private void SlowCamTargetKilled()
    {
        SoundManager.ins.PlayMalusSlow();

        Player.Instance.SlowTimeActivated();
    }

    private void IncreateItemMoveTargetKilled()
    {
        ValuesManager.Instance.StartSpeedItemMalus();
    }

    private void SurchauffeTargetKilled()
    {
        SurchauffeBar.Instance.ForceSurchauffe();
    }

    /// <summary>
    /// Cancelling a pending restore first keeps an earlier timer, such as one from ScaleMeDown,
    /// from cutting this bonus short. In extendable mode no timer is set, and Update's expiry check
    /// restores the scale.
    /// </summary>
    public void ScaleMeUp(float duration)
    {
        scale = new Vector3(ValuesManager.Instance.TargetSpecialScaleBonus, ValuesManager.Instance.TargetSpecialScaleBonus, ValuesManager.Instance.TargetSpecialScaleBonus);

        transform.localScale = scale;

        CancelInvoke("ScaleMeToNormal");
        if (!ValuesManager.Instance.CanExtendBonusTime)
        {
            Invoke("ScaleMeToNormal", duration);
        }  
    }

    /// <summary>
    /// Unlike ScaleMeUp, the restore timer is always set here.
    /// </summary>
    public void ScaleMeDown(float duration)
    {
        scale = new Vector3(ValuesManager.Instance.TargetSpecialScaleDownMalus, ValuesManager.Instance.TargetSpecialScaleDownMalus, ValuesManager.Instance.TargetSpecialScaleDownMalus);

        transform.localScale = scale;

        CancelInvoke("ScaleMeToNormal");
        Invoke("ScaleMeToNormal", duration);
    }

    /// <summary>
    /// Restores unit scale, not whatever scale the target was given before.
    /// </summary>
    public void ScaleMeToNormal()
    {
        scale = Vector3.one;
        transform.localScale = Vector3.one;
    }

    #region Clone

    /// <summary>
    /// The clone's current spot becomes its home, it is made live and visible, and it removes
    /// itself after the bonus duration. StartMoving is not called, so it stays still.
    /// </summary>
    public void SetClone()
    {
        position = transform.localPosition;
        Deleted = false;
        Invoke("DestroyClone", ValuesManager.Instance.BonusDuration + ValuesManager.Instance.BonusLevel.val);
    }

    public void DestroyClone()
    {
        DestroyImmediate(gameObject);
    }

    #endregion

    /// <summary>
    /// Starts the off-screen removal cycle below.
    /// </summary>
    public void DeleteYourselfIn10()
    {
        Invoke("DeleteYourselfNow", 10f);
    }

    private void DeleteYourselfNow()
    {
        // A point is on screen when x and y are between 0 and 1 and z is positive, meaning in
        // front of the camera. While on screen the check repeats every 10 seconds, so a target is
        // only deleted once it is out of view.
        Vector3 pos = Camera.main.WorldToViewportPoint(transform.localPosition);
        if (pos.x >= 0f && pos.x <= 1f && pos.y >= 0f && pos.y <= 1f && pos.z > 0f)
        {
            Invoke("DeleteYourselfNow", 10f);
        }
        else {
            Deleted = true;
        }
    }

    /// <summary>
    /// Needs at least two children. Both renderers get the same material for the type; normal and
    /// other unlisted types fall to default and keep their current materials.
    /// </summary>
    public void UpdateMaterial() {
        if (myMat == null) {
            myMat = transform.GetChild(0).GetComponent<MeshRenderer>();
        }

        if (myMat2 == null)
        {
            myMat2 = transform.GetChild(1).GetComponent<MeshRenderer>();
        }

        switch (type)
        {
            case TargetType.TimeTarget:
                myMat.material = ValuesManager.Instance.bonus_Time;
                myMat2.material = ValuesManager.Instance.bonus_Time;
                break;
            case TargetType.ScaleTarget:
                myMat.material = ValuesManager.Instance.bonus_Scale;
                myMat2.material = ValuesManager.Instance.bonus_Scale;
                break;
            case TargetType.ScoreTarget:
                myMat.material = ValuesManager.Instance.bonus_Score;
                myMat2.material = ValuesManager.Instance.bonus_Score;
                break;
            case TargetType.FreezeTarget:
                myMat.material = ValuesManager.Instance.bonus_Freeze;
                myMat2.material = ValuesManager.Instance.bonus_Freeze;
                break;
            case TargetType.StopTimeTarget:
                myMat.material = ValuesManager.Instance.bonus_Speed;
                myMat2.material = ValuesManager.Instance.bonus_Speed;
                break;
            case TargetType.SlowCamTarget:
                myMat.material = ValuesManager.Instance.Malus_Speed;
                myMat2.material = ValuesManager.Instance.Malus_Speed;
                break;
            case TargetType.IncreaseItemMove:
                myMat.material = ValuesManager.Instance.malus_ItemMove;
                myMat2.material = ValuesManager.Instance.malus_ItemMove;
                break;
            case TargetType.Surchauffe:
                myMat.material = ValuesManager.Instance.Malus_Surchauffe;
                myMat2.material = ValuesManager.Instance.Malus_Surchauffe;
                break;
            case TargetType.ScaleDownTarget:
                myMat.material = ValuesManager.Instance.malus_Scale;
                myMat2.material = ValuesManager.Instance.malus_Scale;
                break;
            case TargetType.LoseTimeTarget:
                myMat.material = ValuesManager.Instance.Malus_Time;
                myMat2.material = ValuesManager.Instance.Malus_Time;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the localised feedback text for bonus and malus types; any other type gets an empty
    /// string.
    /// </summary>
    public string GetFeedbackString() {
        switch (type)
        {
            case TargetType.LoseTimeTarget:
                return TextManager.translate["malus_time_feedback"];
            case TargetType.Surchauffe:
                return TextManager.translate["malus_overheat_feedback"];
            case TargetType.IncreaseItemMove:
                return TextManager.translate["malus_move_feedback"];
            case TargetType.ScaleDownTarget:
                return TextManager.translate["malus_scale_feedback"];
            case TargetType.SlowCamTarget:
                return TextManager.translate["malus_speed_feedback"];

            case TargetType.TimeTarget:
                return TextManager.translate["bonus_time_feedback"];
            case TargetType.ScaleTarget:
                return TextManager.translate["bonus_scale_feedback"];
            case TargetType.ScoreTarget:
                return TextManager.translate["bonus_score_feedback"];
            case TargetType.FreezeTarget:
                return TextManager.translate["bonus_move_feedback"];
            case TargetType.StopTimeTarget:
                return TextManager.translate["bonus_speed_feedback"];
            default:
                return string.Empty;
        }
    }
}
