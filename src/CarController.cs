/*
 * Drives the player's vehicle every frame and reacts to traffic and road-edge contact. Update
 * reads the InputController flags and changes currentSpeed by braking, gas and a constant drag. It
 * then steps through seven gears, turns speed and gear into an engine RPM and pitch, and tilts the
 * body and headstock toward the steering. Finally it moves the transform along world Z and
 * sideways along X. AIColliderEnter/Stay/Exit and checkRoadCollission lower the speed, shake the
 * camera and write the static GameController.carStatus, which Update reads to run blinking
 * invulnerability, realignment and small-hit recovery. prepareForGame, called from Start while the
 * menu is INGAME, must run before the in-game path of Update, because it caches the transform,
 * headstock, sound controller, skid trails, renderers and usable road width. A separate meter in
 * GasSys fills and drains, and while active it raises the forward multiplier.
 */
using System.Collections;
using UnityEngine;

public class CarController : MonoBehaviour {

    /// <summary>
    /// Starts equal to baseSpeed. Gear, skid and score thresholds compare against this raw value,
    /// while forward travel per second is currentSpeed * (speedFactor + addGas_Factor).
    /// </summary>
    [System.NonSerialized]
    public float currentSpeed = 25f;

	/// <summary>
	/// Copied into addGas_Factor while InGas is set. With speedFactor 0.1 the forward multiplier
	/// becomes 0.1 + 1.3 = 1.4, fourteen times the normal travel.
	/// </summary>
	public float addGasSpeed_uplimit = 1.3f;
	public GameObject GasNo;
	/// <summary>
	/// Meter kept between 0 and 100 by GasSys. Each Update call drains 0.4 while InGas is set and
	/// refills 0.1 otherwise, not scaled by deltaTime.
	/// </summary>
	public float addGas_Value;
	public float addGas_Factor;
	/// <summary>
	/// GasSys clears InGas once the meter is empty. canGas turns true when the meter reaches 100
	/// and false when it is drained.
	/// </summary>
	public static bool InGas = false;
	public static bool canGas = false;


	/// <summary>
	/// Turns currentSpeed into world units per second along Z. For example, 25 * 0.1 = 2.5 units
	/// per second.
	/// </summary>
	public float speedFactor = 0.1f;

    /// <summary>
    /// Scales the body roll and also divides the sideways term in Update's Translate. Changing it
    /// alters both lean and lateral speed.
    /// </summary>
    public float zRotationCameraMultiplier = -2f;
    
    /// <summary>
    /// Latch that lets hitRoadSide fire once per contact with the edge. It is re-armed only after
    /// the car is back 0.25 inside the limit.
    /// </summary>
    private bool canHitRoadSide = true;

    public float cameraOffsetZ;
    public float cameraOffsetY;

    /// <summary>
    /// Ranges from 1 to 7. It selects the acceleration divisor, the rpmForSpeed formula and the
    /// shift thresholds in Update.
    /// </summary>
    private int currentGear = 1;

    private Transform carTransform;
    

    private bool colliderEnabled;
    

    /// <summary>
    /// Time since the last renderer toggle while BLINKING. A toggle happens once it exceeds
    /// singleblinkDuration.
    /// </summary>
    private float currentBlinkDuration;

    /// <summary>
    /// Recomputed by rpmForSpeed except while changeGear is ramping it down. It feeds the engine
    /// pitch.
    /// </summary>
    private float currentRPM;

    /// <summary>
    /// Seconds of unbroken gas. It is zeroed on brake, release, crash and road-edge hits.
    /// </summary>
    [HideInInspector]
    public float totalGasDuration;

    /// <summary>
    /// Longest totalGasDuration since resetCar.
    /// </summary>
    [HideInInspector]
    public float maxGasDuration;


    /// <summary>
    /// Scales lateral movement in Update. It is upgradedHandling normally and is set to 120 or 5
    /// while an AI side is being scraped, until AIColliderExit restores it.
    /// </summary>
    [HideInInspector]
    public float currentStrafeSpeed = 0f;

    private GameFlareController gameFlareController;

    /// <summary>
    /// halfWidth and halfLength are half extents used by the road clamp, the gizmo, rect and the
    /// bumper placement behind AI cars.
    /// </summary>
    public float halfWidth;

    public float halfLength;
    /// <summary>
    /// Total blink time before makeVulnerable restores the car.
    /// </summary>
    private float invulnerableDuration = 1f;

    private bool inGame;
    /// <summary>
    /// Layer indices cached in prepareForGame. LayerMask.NameToLayer gives -1 for a name that is
    /// not defined.
    /// </summary>
    private int layerOfAI_BACK;
    private int layerOfAI_FRONT;
    private int layerOfAI_LEFT;
    private int layerOfAI_RIGHT;
    private int layerOfEXTRA_TILECOLLIDER;
    private int layerOfEXTRA_TIME;
    /// <summary>
    /// Engine pitch is currentRPM / maxRPM + 1 + the car's pitch modifier.
    /// </summary>
    private float maxRPM = 3000f;
    /// <summary>
    /// All child MeshRenderers, collected in prepareForGame. Blinking toggles every one except the
    /// lamp objects matched by name.
    /// </summary>
    private MeshRenderer[] renderers;


    /// <summary>
    /// Usable half-width is roadWidth - halfWidth. With halfWidth 1 the car's x is clamped to ±7.
    /// </summary>
    private float roadWidth = 8f;

    /// <summary>
    /// Horizontal gap between shadow and car measured at prepareForGame, reapplied every frame.
    /// </summary>
    private float shadowXOffset;
    public string model;

    public Shader bodyShader;

    public Shader bodyWithDecalShader;

    public Transform[] tireContainers;


    public Renderer stopsRenderer;
    public Transform[] tires;

    public GameObject skidMark;
    private bool skidLeftEnabled;
    /// <summary>
    /// Set when a skid sound has started. It prevents restarting the sound each frame and is
    /// cleared only when all three skid flags are off.
    /// </summary>
    private bool isSkidding;

    private TrailRenderer skidLeftTrail;
    private ParticleSystem skidLeftSmoke;

    private TrailRenderer skidRightTrail;
    private ParticleSystem skidRightSmoke;

    private bool skidRightEnabled;
    /// <summary>
    /// Brake skid: both trails plus the brake sound. Once set, it persists while the brake is held
    /// and speed stays at 30 or above.
    /// </summary>
    private bool skidBrakeEnabled;

    private float singleblinkDuration = 0.1f;

    private float totalBlinkDuration;

    /// <summary>
    /// Shader property id for "_On", written as 1 (on) or 0.5 (dim) by turnStopsOn/Off.
    /// </summary>
    private int stopsFloatID;

    /// <summary>
    /// Copied from InputController while INGAME. handleSkid compares it against ±0.94 and Update
    /// multiplies it into body, headstock and wheel angles.
    /// </summary>
    public float steeringAngle;

    public Transform[] muzzleContainers;

    public Transform lightProbeAnchor;

    public GameObject muzzlePrefab;

    public ParticleSystem[] muzzleParticleSystems;
    /// <summary>
    /// World y of the last tire spawned by setTires.
    /// </summary>
    public float originalTireHeight;


    public Transform plateTransform;

    public Transform shadowGameTransform;

    public Transform shadowGarageTransform;
    private SoundController soundController;

    /// <summary>
    /// Floor for braking and drag, and the speed restored by realignCar and resetCar.
    /// </summary>
    private float baseSpeed = 25f;
    private float xRotationFactor = 2f;
    private float zRotationConstant = 4f;

    /// <summary>
    /// Rate factor for every Slerp here: body, headstock and wheel steering. With t = deltaTime *
    /// 10, Slerp's clamp to 1 only matters below 10 frames per second.
    /// </summary>
    private float yanaYatmaSmooth = 10f;

    private float yRotationConstant = 3f;
    private float yRotationFactor = 0.035f;
    private float zRotationFactor = 0.05f;

    private Quaternion bodyTargetRotation;
    private float availableRoadWidth;
    /// <summary>
    /// Cache behind the instance property.
    /// </summary>
    private static CarController _instance;
    private Quaternion targetRotation;
    /// <summary>
    /// Target local rotation for Headstock: its current pitch with yaw steeringAngle * 25.
    /// </summary>
    private Quaternion targetRotationForHeadStoken;
    private float xRotationAngle;
    private float xRotationSpeed;

    private float yRotationAngle;
    private float yRotationSpeed;
    private float zRotationAngle;
    private float zRotationSpeed;

    public void Awake() {
        // Cached before any turnStops call so the material property lookup is by id.
        stopsFloatID = Shader.PropertyToID("_On");
    }

    public Vector3 getPosition() {
        // Valid only after prepareForGame has cached carTransform.
        return carTransform.position;
    }

    public static float getPositionZ() {
        return instance.carTransform.position.z;
    }


    /// <summary>
    /// Counts Update frames spent at top speed while gas is held. It is not reset when speed dips,
    /// so frames accumulate across separate runs at the cap.
    /// </summary>
    private int MaxspeedFactor = 0;

    /// <summary>
    /// Divides currentSpeed to give the wheel spin in degrees per frame in SpecailCar. For example,
    /// 100 / 2000 = 0.05.
    /// </summary>
    public float WheelcurrentLevel = 2000;
    /// <summary>
    /// Multiplies yRotationAngle to get the steering yaw of the wheels SpecailCar steers.
    /// </summary>
    public float WheelTurnLevel = 4;
    /// <summary>
    /// Puts the car in SMALL_HIT for 0.5 seconds. It reverts to NORMAL only if no other status was
    /// set meanwhile.
    /// </summary>
    private IEnumerator handleFrontSideHit() {
        GameController.carStatus = CarStatus.SMALL_HIT;
        yield return new WaitForSeconds(0.5f);
        if (GameController.carStatus == CarStatus.SMALL_HIT) {
            GameController.carStatus = CarStatus.NORMAL;
        }
    }

    /// <summary>
    /// Called once per AIColliderStay while scraping the left side. It picks strafe 120 when
    /// steering is positive, otherwise 5, and drains speed by 1.3 per second.
    /// </summary>
    private void handleLeftSideHit() {
        if (InputController.steeringAngle > 0f) {
            currentStrafeSpeed = 120f;
        }
        else {
            currentStrafeSpeed = 5f;
        }
        currentSpeed -= 1.3f * Time.deltaTime;
    }

    /// <summary>
    /// Mirror of handleLeftSideHit: strafe 120 when steering is negative.
    /// </summary>
    private void handleRightSideHit() {
        if (InputController.steeringAngle < 0f) {
            currentStrafeSpeed = 120f;
        }
        else {
            currentStrafeSpeed = 5f;
        }
        currentSpeed -= 1.3f * Time.deltaTime;
    }

    /// <summary>
    /// First chooses the skid flags: braking at 80 or more gives a full brake skid, hard steering
    /// at 100 or more gives a one-side skid, and otherwise the flags clear when speed is below 30,
    /// the brake is released or no brake skid was already running. For example, a brake skid
    /// started at 90 keeps going down to 30 while the brake is held, but a steering skid stops as
    /// soon as speed falls below 100.
    /// </summary>
    private void handleSkid() {
        if (currentSpeed >= 80f && InputController.isBrakePressed) {
            skidRightEnabled = true;
            skidLeftEnabled = true;
            skidBrakeEnabled = true;
        }
        else if (currentSpeed >= 100f && steeringAngle > 0.94f) {
            skidRightEnabled = true;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed >= 100f && steeringAngle < -0.94f) {
            skidRightEnabled = false;
            skidLeftEnabled = true;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed < 30f || !skidBrakeEnabled || !InputController.isBrakePressed) {
            skidRightEnabled = false;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }
        // A brake skid has priority for sound: it sets isSkidding, so the side blocks below play
        // no SKID. endBrakeSound runs on every frame where isSkidding is set without a brake skid.
        if (skidBrakeEnabled) {
            if (!isSkidding) {
                isSkidding = true;
                soundController.startBrakeSound();
            }
        }
        else if (isSkidding) {
            soundController.endBrakeSound();
        }


        if (skidLeftEnabled) {
            if (!isSkidding) {
                isSkidding = true;
        
                soundController.playFromPool(AudioType.SKID);
            }
            skidLeftTrail.enabled = true;
            // Smoke is played only above the lowest quality level and is re-triggered each frame
            // while the skid lasts.
            if (DataController.instance.qualityLevel > 0) {
                skidLeftSmoke.Play();
            }
            // Pins the trail just above the ground, since its parent body tilts.
            skidLeftTrail.transform.position = new Vector3(skidLeftTrail.transform.position.x, 0.02f, skidLeftTrail.transform.position.z);
        }
        else {
            skidLeftTrail.enabled = false;
        }

        if (skidRightEnabled) {
            if (!isSkidding) {
                isSkidding = true;
                soundController.playFromPool(AudioType.SKID);
            }
            skidRightTrail.enabled = true;

            if (DataController.instance.qualityLevel > 0) {
                skidRightSmoke.Play();
            }
            skidRightTrail.transform.position = new Vector3(skidRightTrail.transform.position.x, 0.02f, skidRightTrail.transform.position.z);
        }
        else {
            skidRightTrail.enabled = false;
        }

        // Only when every skid is off can the next one start its sound again.
        if (!skidLeftEnabled && !skidRightEnabled && !skidBrakeEnabled) {
            isSkidding = false;
        }
    }

    /// <summary>
    /// Runs after the frame's movement. Using the example width of 7, x = 7.3 is snapped to 7 with
    /// the rotation zeroed and one hitRoadSide call; another hit needs x to come back inside ±6.75
    /// first.
    /// </summary>
    private void checkRoadCollission() {
        if (!canHitRoadSide) {
            if (carTransform.position.x < availableRoadWidth - 0.25f && carTransform.position.x > -availableRoadWidth + 0.25f) {
                canHitRoadSide = true;
            }
        }
        if (carTransform.position.x > availableRoadWidth) {
            carTransform.position = new Vector3(availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;
            if (canHitRoadSide) {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
        else if (carTransform.localPosition.x < -availableRoadWidth) {
            carTransform.position = new Vector3(-availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;
            if (canHitRoadSide) {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
    }

    private void hitRoadSide() {
        // Shakes with the speed before the drop, then loses 15 without going below baseSpeed: 60
        // becomes 45, 35 becomes 25.
        CameraController.instance.shakeCamera(currentSpeed);
        totalGasDuration = 0f;
        currentSpeed = Mathf.Max(baseSpeed, currentSpeed - 15f);
        soundController.playFromPool(AudioType.HIT);
    }

    /// <summary>
    /// BLINKING makes Update toggle renderers and blocks both new serious crashes and the low-speed
    /// realign until makeVulnerable.
    /// </summary>
    private void makeInvulnerable() {
        GameController.carStatus = CarStatus.BLINKING;
        turnStopsOff();
        colliderEnabled = false;
    }

    private void makeVulnerable() {
        // A blink toggle may have left renderers hidden, so all of them except the lamps are
        // forced back on.
        for (int i = 0; i < renderers.Length; i++) {
            if (renderers[i].gameObject.name != "light_ground" && renderers[i].gameObject.name != "far_lights" && renderers[i].gameObject.name != "stop_left" && renderers[i].gameObject.name != "stop_right" && renderers[i].gameObject.name != "stop_middle") {
                renderers[i].enabled = true;
            }
        }
        turnStopsOn();
        colliderEnabled = true;
        currentBlinkDuration = 0f;
        totalBlinkDuration = 0f;
        GameController.carStatus = CarStatus.NORMAL;
    }

    private void OnDrawGizmosSelected() {
        // Draws the same footprint as rect, 1.5 high, resting on the ground.
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position + new Vector3(0f, 0.75f, 0f), new Vector3(this.halfWidth * 2f, 1.5f, this.halfLength * 2f));
    }

    private void playMuzzle() {
        // At the lowest quality level both the muzzle sound and the particles are skipped.
        if (DataController.instance.qualityLevel > 0) {
            soundController.playFromPool(AudioType.MUZZLE);
            for (int i = 0; i < muzzleParticleSystems.Length; i++) {
                muzzleParticleSystems[i].Play();
            }
        }
    }

    /// <summary>
    /// Order matters: carTransform is cached before prepareSkids parents the trails to it and
    /// before the shadow offset is measured. The Moto0/Headstock child must exist, since
    /// Transform.Find returns null otherwise. carData must resolve for the model.
    /// GameController.carReady is notified only after everything is set up.
    /// </summary>
    private void prepareForGame() {
        inGame = true;
    

        layerOfAI_BACK = LayerMask.NameToLayer("AI_BACK");
        layerOfAI_FRONT = LayerMask.NameToLayer("AI_FRONT");
        layerOfAI_LEFT = LayerMask.NameToLayer("AI_LEFT");
        layerOfAI_RIGHT = LayerMask.NameToLayer("AI_RIGHT");
        layerOfEXTRA_TIME = LayerMask.NameToLayer("EXTRA_TIME");
        layerOfEXTRA_TILECOLLIDER = LayerMask.NameToLayer("Tiles");
        carTransform = transform;
        Headstock = carTransform.Find("Moto0/Headstock").gameObject;
        hasExtraLife = this.carData.hasExtraLife;
        gameFlareController = GetComponent<GameFlareController>();
        currentStrafeSpeed = this.carData.upgradedHandling;
        soundController = SoundController.instance;
        availableRoadWidth = roadWidth - halfWidth;
        shadowXOffset = shadowGameTransform.position.x - carTransform.position.x;
        if (shadowGarageTransform != null) {
            shadowGarageTransform.gameObject.SetActive(false);
            shadowGameTransform.gameObject.SetActive(true);
        }
        soundController.setCarEngineSound(this.carData.engineSoundID);
        SoundController.instance.startCarEngineSound();
        renderers = GetComponentsInChildren<MeshRenderer>();
        prepareSkids();
        // Detaches the light probe anchor and parks it at the level's light zone, so probe
        // lighting on the car and tires is sampled from that fixed point.
        lightProbeAnchor.parent = null;
        lightProbeAnchor.position = LevelController.instance.lightZoneTransform.position;
        // One muzzle instance per container, zeroed on it. playMuzzle fires them all together.
        muzzleParticleSystems = new ParticleSystem[muzzleContainers.Length];
        for (int i = 0; i < muzzleContainers.Length; i++) {
            GameObject muzzle = Instantiate(muzzlePrefab);
            muzzle.transform.parent = muzzleContainers[i];
            muzzle.transform.localPosition = Vector3.zero;
            this.muzzleParticleSystems[i] = muzzle.GetComponent<ParticleSystem>();
        }
        if (plateTransform != null) {
            Destroy(plateTransform.GetComponent<MeshCollider>());
        }
        if (gameFlareController != null) {
            gameFlareController.prepare();
        }
        GameController.instance.carReady();
        
    }

    /// <summary>
    /// Spawns one skid mark for each container whose name contains back_left or back_right, offset
    /// +0.8 or -0.6 in x and 0.2 behind, at ground height. handleSkid uses both trails, so both
    /// container names must be present.
    /// </summary>
    private void prepareSkids() {
        for (int i = 0; i < tireContainers.Length; i++) {
            Transform tireContainer = tireContainers[i];
            if (tireContainer.name.Contains("back_left")) {
                GameObject skidLeft = Instantiate(skidMark);
                skidLeft.transform.parent = carTransform;
                skidLeft.transform.position = new Vector3(tireContainer.position.x + 0.8f, 0.02f, tireContainer.position.z - 0.2f);
                skidLeftTrail = skidLeft.GetComponent<TrailRenderer>();
                skidLeftSmoke = skidLeft.GetComponent<ParticleSystem>();
            }
            if (tireContainer.name.Contains("back_right")) {
                GameObject skidRight = Instantiate(skidMark);
                skidRight.transform.parent = carTransform;
                skidRight.transform.position = new Vector3(tireContainer.position.x - 0.6f, 0.02f, tireContainer.position.z - 0.2f);
                skidRightTrail = skidRight.GetComponent<TrailRenderer>();
                skidRightSmoke = skidRight.GetComponent<ParticleSystem>();
            }
        }
    }

    /// <summary>
    /// Used after a crash and when the car crawls below 10. It enters BLINKING first, so the
    /// low-speed check cannot fire again during the second of invulnerability. It then puts the car
    /// on x 0 at the camera's z minus its offset, in first gear at baseSpeed.
    /// </summary>
    private void realignCar() {
        makeInvulnerable();
        realignPosition();
        currentSpeed = this.baseSpeed;
        currentStrafeSpeed = this.carData.upgradedHandling;
        currentGear = 1;
        turnStopsOff();
    }

    private void realignPosition() {
        carTransform.position = new Vector3(0f, 0f, CameraController.instance.transform.position.z - CameraController.instance.currentCameraSettings.offsetZ);
    }

    /// <summary>
    /// Restores per-run state: extra life, speed, handling, gear, gas timers, steering and
    /// orientation, with the car at the origin.
    /// </summary>
    public void resetCar() {
        hasExtraLife = this.carData.hasExtraLife;
        carTransform.position = Vector3.zero;
        currentSpeed = baseSpeed;
        currentStrafeSpeed = this.carData.upgradedHandling;
        currentGear = 1;
        turnStopsOff();
        totalGasDuration = 0f;
        maxGasDuration = 0f;
        steeringAngle = 0f;
        carTransform.localEulerAngles = Vector3.zero;
        resetPosition();
    }

    private void resetPosition() {
        carTransform.position = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// RPM grows linearly from each gear's lower speed bound in speedAtGears plus a base. Gear 3 at
    /// 90 gives 70 * (90 - 75) + 1100 = 2150, and gear 1 at 50 gives 2125. The drop from 2125 to
    /// about 400 when gear 2 engages is softened by changeGear, which ramps currentRPM down to 900
    /// before this formula takes over again.
    /// </summary>
    private float rpmForSpeed() {
        float rpm;
        if (currentGear == 1) {
            rpm = 85f * (currentSpeed - speedAtGears[1]);
        }
        else if (currentGear == 2) {
            rpm = 70f * (currentSpeed - speedAtGears[2]) + 400f;
        }
        else if (currentGear == 3) {
            rpm = 70f * (currentSpeed - speedAtGears[3]) + 1100f;
        }
        else if (currentGear == 4) {
            rpm = 70f * (currentSpeed - speedAtGears[4]) + 1600f;
        }
        else if (currentGear == 5) {
            rpm = 70f * (currentSpeed - speedAtGears[5]) + 2000f;
        }
        else if (currentGear == 6) {
            rpm = 70f * (currentSpeed - speedAtGears[6]) + 2400f;
        }
        else if (currentGear == 7) {
            rpm = 70f * (currentSpeed - speedAtGears[7]) + 3150f;
        }
        else {
            rpm = 0f;
        }
        return rpm;
    }

    public void setColor(CarColor color) {
        if (LevelController.instance != null) {
        }
       
    }

    public void setDecal(CarDecal decal) {
    }

    /// <summary>
    /// Saves the plate for this model through the plate property and redraws the plate text.
    /// </summary>
    public void setPlate(string newPlate) {
        plate = newPlate;
        PlateRenderer.instance.changeText(plate);
    }

    /// <summary>
    /// Local scale given to every tire spawned by setTires.
    /// </summary>
    public Vector3 ThisCarTireScale = new Vector3(1.1f, 1.1f, 1.1f);

    /// <summary>
    /// For each container, destroys its children and spawns the prefab from
    /// CarSelect.Instance.Tiers_Prefab whose index is the parsed folder, for example "3" gives
    /// index 3. It resets the local pose and points light probes at lightProbeAnchor. tires holds
    /// four entries, so there must be at most four containers. int.Parse throws on any folder that
    /// is neither "lowpoly" nor a number.
    /// </summary>
    public void setTires(CarTire tire) {
        string modelPath;


        // The low-poly model is used only at the lowest quality level when the tire folder is
        // "lowpoly". In that case the folder is set to "0" so that int.Parse below picks the first
        // prefab; at a higher quality level a "lowpoly" folder takes the first prefab too.
        if (DataController.instance.qualityLevel > 0 || !tire.folder.Equals("lowpoly")) {
            modelPath = "Tires/" + tire.folder + "/model";
        }
        else
        {
            modelPath = "Tires/" + tire.folder + "/model_low";
            tire.folder = "0";
        }

            tires = new Transform[4];
            for (int i = 0; i < this.tireContainers.Length; i++) {
                Transform tireContainer = this.tireContainers[i];
                // Walks children backwards so the indices stay valid while objects are destroyed.
                for (int j = tireContainer.childCount - 1; j >= 0; j--) {
                    Destroy(tireContainer.GetChild(j).gameObject);
                }

                GameObject tireObject = Instantiate(CarSelect.Instance.Tiers_Prefab[tire.folder.Equals("lowpoly") ? 0 : int.Parse(tire.folder)]);
                tires[i] = tireObject.transform;
                tireObject.transform.parent = tireContainer;

                tireObject.transform.localScale = ThisCarTireScale;

                tireObject.transform.localPosition = Vector3.zero;
                tireObject.transform.localEulerAngles = Vector3.zero;

                tireObject.GetComponent<Renderer>().useLightProbes = true;
                tireObject.GetComponent<Renderer>().probeAnchor = this.lightProbeAnchor;

                originalTireHeight = tireObject.transform.position.y;
            }
        }

    private void Start() {
        // Any other CarController in the scene returns here, so only the one returned by instance
        // prepares for the game.
        if (!instance.Equals(this)) {
            return;
        }
        if (MenuController.menuState == MenuState.INGAME) {
            prepareForGame();
        }
    }

    private void stopCar() {
        currentSpeed = 0f;
    }

    public void turnStopsOff() {
        // Writes through sharedMaterial, so every renderer sharing that material changes. The
        // flare is switched only once inGame is set.
        stopsRenderer.sharedMaterial.SetFloat(this.stopsFloatID, 0.5f);
        if (inGame && gameFlareController != null) {
            gameFlareController.toggle(false);
        }
    }

    public void turnStopsOn() {
        stopsRenderer.sharedMaterial.SetFloat(this.stopsFloatID, 1);
        if (inGame && gameFlareController != null) {
            gameFlareController.toggle(true);
        }
    }


    /// <summary>
    /// Frozen while paused. Each call drains 0.4 or refills 0.1, so a full meter lasts 250 frames
    /// of gas and takes 1000 frames to refill from empty. InGas is checked against an empty meter
    /// first, so switching it on with nothing left is cancelled in the same call.
    /// </summary>
    private void GasSys()
    {
        if (Time.timeScale == 0)
            return;

        if (addGas_Value <= 0)
            InGas = false;

        if (InGas)
        {
            if (GasNo != null)
                GasNo.SetActive(true);

            addGas_Factor = addGasSpeed_uplimit;
            addGas_Value -= 0.4f;

            if(addGas_Value <= 0)
            {
                canGas = false;
                addGas_Value = 0;
            }
        }
        else
        {
            if (GasNo != null)
                GasNo.SetActive(false);

            addGas_Factor = 0;
            addGas_Value += 0.1f;
            if(addGas_Value >= 100)
            {
                addGas_Value = 100;
                canGas = true;
            }

        }
        

    }

    /// <summary>
    /// Cached in prepareForGame and yawed toward steeringAngle * 25 each frame.
    /// </summary>
    private GameObject Headstock;
    /// <summary>
    /// Set by a serious crash outside endless and time-attack modes. While set, speed is forced to
    /// 0 and gas input is ignored.
    /// </summary>
    public  static bool inDeathAnimation = false;
    private float nowTime;
	void Update() {

        // After more than 2 seconds of scaled time, clears the flag and zeroes the local pose of
        // the camera child that the "Fire" animation moved.
        if(inDeathAnimation)
        {

            stopCar();

            if (Time.time - nowTime > 2)
            {

                inDeathAnimation = false;
                var cam = UnityEngine.GameObject.Find("Main Camera/camera").transform;

                cam.localPosition = new Vector3(0, 0, 0);

                cam.localEulerAngles = new Vector3(0, 0, 0);

            }

        }

        // Runs in every menu state, not only in game.
        GasSys();

      
        if (MenuController.menuState == MenuState.INGAME)
        {

            // A crashed car only keeps drifting forward at its current speed while the game runs.
            // Steering, gears, skids and scoring are all skipped.
            if (GameController.carStatus == CarStatus.CRASHED)
            {
                if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING)
                {
                    this.totalGasDuration = 0f;
                    carTransform.Translate(new Vector3(0f, 0f, currentSpeed) * Time.deltaTime * (speedFactor + addGas_Factor), Space.World);
                }
            }
            else
            {

                if (InputController.isBrakePressed && GameController.gameStatus == GameStatus.INGAME)
                {
                    this.totalGasDuration = 0f;
                    // Brakes by upgradedBraking per second. The floor at baseSpeed is skipped
                    // during SMALL_HIT, so a small hit lets braking push speed below 10 and
                    // trigger a realign.
                    currentSpeed -= this.cachedCarData.upgradedBraking * Time.deltaTime;
                    if (GameController.carStatus != CarStatus.SMALL_HIT)
                    {
                        currentSpeed = Mathf.Max(currentSpeed, baseSpeed);
                    }
                    // Pitches the nose only while speed is still more than 1 above base.
                    xRotationSpeed = currentSpeed - 1f < baseSpeed ? 0f : 1f;
                    turnStopsOn();
                }
                else if (InputController.isGasPressed && GameController.gameStatus == GameStatus.INGAME)
                {
                    if (!inDeathAnimation)
                    {

                        // Gas is ignored during the death animation, and acceleration stops while
                        // a gear change is ramping.
                        totalGasDuration += Time.deltaTime;
                        maxGasDuration = Mathf.Max(maxGasDuration, totalGasDuration);
                        if (!isChangingGear)
                        {
                            turnStopsOff();
                            if (currentGear == 1)
                            {
                                // Each higher gear divides acceleration further. With
                                // upgradedAcceleration 20 that is 20 per second in gear 1, 3.125
                                // in gear 4 and about 1.33 in gear 7.
                                currentSpeed += Time.deltaTime * cachedCarData.upgradedAcceleration;
                            }
                            else if (currentGear == 2)
                            {
                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 1.9f);
                            }
                            else if (currentGear == 3)
                            {

                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 3.6f);
                            }
                            else if (currentGear == 4)
                            {

                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 6.4f);

                            }
                            else if (currentGear == 5)
                            {
                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 8f);
                            }
                            else if (currentGear == 6)
                            {
                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 11f);
                            }
                            else if (currentGear == 7)
                            {
                                currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 15f);
                            }


                            // While holding top speed, every 251st frame adds two AI cars, capped
                            // at 17: 15 becomes 17, and 17 would become 19 but is set back to 17.
                            // It also speeds up spawning. Any frame under top speed with gas held
                            // resets traffic to 5 cars and 0.4 seconds.
                            if (currentSpeed >= this.cachedCarData.upgradedMaxSpeed)
                            {
                                currentSpeed = this.cachedCarData.upgradedMaxSpeed;
                                MaxspeedFactor++;

                                if (MaxspeedFactor > 250)
                                {
                                    MaxspeedFactor = 0;
                                    TrafficController.instance.maxAICount += 2;

                                    if (TrafficController.instance.maxAICount > 16)
                                        TrafficController.instance.maxAICount = 17;
                                    TrafficController.instance.AISpawnInterval = 0.1f;
                                }
                            }
                            else
                            {
                                TrafficController.instance.maxAICount = 5;
                                TrafficController.instance.AISpawnInterval = 0.4f;
                            }

			                xRotationSpeed = -1f;
		                }
		                else
		                {
			                xRotationSpeed = 0f;
		                }
                    }
                }
                else
                {
                    // Coasting: no gas streak, stop lamps dim, no pitch.
                    totalGasDuration = 0f;
                    turnStopsOff();
                    xRotationSpeed = 0f;

                }
                // Constant drag of 1.5 per second above baseSpeed, also applied while braking or
                // accelerating, but paused during a gear change.
                if (currentSpeed > baseSpeed && !isChangingGear)
                {
                    currentSpeed -= 1.5f * Time.deltaTime;
                }


            
            
                // At most one shift per frame because of the else-if chain. Gear g shifts up above
                // speedAtGears[g + 1] and down below speedAtGears[g], so a speed exactly on a
                // threshold keeps the current gear. Each upshift starts changeGear with that
                // gear's target RPM.
                if (currentGear == 1 && currentSpeed > 50) {
                    currentGear = 2;
                    StartCoroutine(changeGear(900));
                }
                else if (currentGear == 2 && currentSpeed > 75)
                {
                    currentGear = 3;
                
                    StartCoroutine(changeGear(1200));
                    playMuzzle();
                }
                else if (currentGear == 3 && currentSpeed > 102)
                {
                    currentGear = 4;
               
                    StartCoroutine(changeGear(1500));
                    playMuzzle();
                }
                else if (currentGear == 4 && currentSpeed > 130)
                {
                    currentGear = 5;
                    StartCoroutine(changeGear(1800));
                    playMuzzle();
                }
                else if (currentGear == 5 && currentSpeed > 150)
                {
                    currentGear = 6;
                    StartCoroutine(changeGear(2100));
                }
                else if (currentGear == 6 && currentSpeed > 175)
                {
                    currentGear = 7;
                    StartCoroutine(changeGear(2400));
                }
                else if (currentGear == 7 && currentSpeed < 175)
                {
                    currentGear = 6;
                    playMuzzle();
                }
                else if (currentGear == 6 && currentSpeed < 150)
                {
                    currentGear = 5;
                    playMuzzle();
                }
                else if (currentGear == 5 && currentSpeed < 130)
                {
                    currentGear = 4;
                }
                else if (currentGear == 4 && currentSpeed < 102)
                {
                    currentGear = 3;
                }
                else if (currentGear == 3 && currentSpeed < 75)
                {
                    currentGear = 2;
                    playMuzzle();
                }
                else if (currentGear == 2 && currentSpeed < 50)
                {
                    currentGear = 1;
                }

            
                // While changeGear runs, its ramp owns currentRPM.
                if (!isChangingGear)
                {
                    currentRPM = rpmForSpeed();
                }
                if (GameController.gameStatus == GameStatus.INGAME)
                {
                    steeringAngle = InputController.steeringAngle;
                }
                // At speed 100 with steering 1: z speed 9 gives a raw roll of 1 * 9 * -2 * 100 /
                // 100 = -18, and y speed 6.5 gives a raw yaw of 65, clamped to 20. The lerps give
                // -5.33 and 16.02, and the target Euler becomes (x, 11.21, -4.26).
                zRotationSpeed = zRotationConstant + currentSpeed * zRotationFactor;
                yRotationSpeed = yRotationConstant + currentSpeed * yRotationFactor;

                float zRotationAngleRaw = steeringAngle * zRotationSpeed * zRotationCameraMultiplier * currentSpeed / 100f;
                float yRotationAngleRaw = steeringAngle * yRotationSpeed * currentSpeed / 10f;
                yRotationAngleRaw = Mathf.Clamp(yRotationAngleRaw, -20f, 20f);
                zRotationAngle = Mathf.Lerp(.1f, zRotationAngleRaw, 0.3f);
                yRotationAngle = Mathf.Lerp(.1f, yRotationAngleRaw, 0.8f);
                // Pitch is ±2 degrees, or 0, from xRotationSpeed.
                xRotationAngle = xRotationSpeed * xRotationFactor;
                targetRotation = Quaternion.Euler(xRotationAngle, yRotationAngle * .7f, zRotationAngle * 0.8f);

                // Keeps the headstock's current pitch and turns only its yaw.
                targetRotationForHeadStoken = Quaternion.Euler(Headstock.transform.localEulerAngles.x, steeringAngle * 25, 0f);



                carTransform.rotation = Quaternion.Slerp(carTransform.rotation, targetRotation, Time.deltaTime * yanaYatmaSmooth);



                Headstock.transform.localRotation = Quaternion.Slerp(
          Headstock.transform.localRotation,
          targetRotationForHeadStoken, Time.deltaTime * yanaYatmaSmooth);
        

                // Sideways travel uses the quaternion's y component (about sin(yaw / 2)), not an
                // angle. With the default multiplier -2 this becomes rotation.y *
                // currentStrafeSpeed * deltaTime, for example 0.1 * 10 = 1 unit per second.
                // Forward travel uses the speed and gas multiplier.
                carTransform.Translate(new Vector3(carTransform.rotation.y * currentStrafeSpeed * -2f * Time.deltaTime / zRotationCameraMultiplier, carTransform.position.y, currentSpeed * Time.deltaTime * (speedFactor + addGas_Factor)), Space.World);

                // The shadow follows only the yaw and stays flat at 0.01 height.
                shadowGameTransform.eulerAngles = new Vector3(0f, carTransform.eulerAngles.y, 0f);
                shadowGameTransform.position = new Vector3(shadowXOffset + carTransform.position.x, 0.01f, carTransform.position.z);
                checkRoadCollission();
                soundController.setCarEngineSoundPitch(((this.currentRPM / this.maxRPM) + 1f) + this.cachedCarData.enginePitchModifier); //play with these values until the engine sound match the pitch
                // handleSkid reads this frame's speed, steering and brake state.
                handleSkid();
                if (ApplicationController.gameType == GameType.ENDLESS && ApplicationController.laneType == LaneType.TWOLANES)
                {
                    // In two-way endless mode, any x below -0.5 counts as the opposite lane. The
                    // current stretch resets to zero as soon as the car leaves that side.
                    if (carTransform.position.x < -.5f)
                    {
                        // finalWrongLaneDuration keeps growing across stretches.
                        GameController.currentOppositeLaneDuration += Time.deltaTime;
                        GameController.finalWrongLaneDuration += Time.deltaTime;
                    }
                    else
                    {
                        GameController.currentOppositeLaneDuration = 0;
                    }
                }
                if (this.currentSpeed >= 100f)
                {
                    // Accumulates time spent at 100 or faster.
                    GameController.finalHighspeedDuration += Time.deltaTime;
                }

                if (MenuController.menuState == MenuState.INGAME)
                {

                    // Toggles the renderers each time more than 0.1 seconds have passed, then
                    // restores the car once a full second has passed.
                    if (GameController.carStatus == CarStatus.BLINKING)
                    {
                        if (currentBlinkDuration > singleblinkDuration)
                        {
                            for (int i = 0; i < renderers.Length; i++)
                            {
                                if (renderers[i].gameObject.name != "light_ground" && renderers[i].gameObject.name != "far_lights" && renderers[i].gameObject.name != "stop_left" && renderers[i].gameObject.name != "stop_right" && renderers[i].gameObject.name != "stop_middle")
                                {
                                    renderers[i].enabled = !renderers[i].enabled;
                                }
                            }
                            currentBlinkDuration = 0f;
                        }
                        currentBlinkDuration += Time.deltaTime;
                        totalBlinkDuration += Time.deltaTime;
                        if (totalBlinkDuration >= invulnerableDuration)
                        {
                            makeVulnerable();
                        }
                    }
                    // A crawling car is put back in place unless the race is still starting or the
                    // car is already crashed or blinking.
                    if (currentSpeed < 10f && GameController.gameStatus != GameStatus.STARTING && GameController.carStatus != CarStatus.CRASHED && GameController.carStatus != CarStatus.BLINKING)
                    {
                        realignCar();
                    }
                    if (this.currentSpeed > 60f)
                    {
                        // Score grows with the cube of speed per frame, scaled by timeScale rather
                        // than deltaTime. At 100 this gives 1e6 * 1e-6 = 1 point per frame, and at
                        // 150 it gives 3.375.
                        GameController.score += (((this.currentSpeed * this.currentSpeed) * this.currentSpeed) * 0.000001f) * Time.timeScale;
                    }
                }
            }

            SpecailCar();
        }

        // Looked up each frame. If present, it gets the speed and its sibling Display text shows
        // the truncated value, so 87.9 shows as "87".
        RotationFactorNow rotationFactorNow = GetComponent<RotationFactorNow>();
        if (rotationFactorNow != null)
        {
            rotationFactorNow.NowNum = currentSpeed;
            rotationFactorNow.Obj.transform.parent.Find("Display").GetComponent<TextMesh>().text = ((int)currentSpeed).ToString();
        }
    }

    /// <summary>
    /// Spins wheels by currentSpeed / WheelcurrentLevel degrees per frame and needs at least four
    /// tire containers. For i = 1 it rotates the parent of container 0 about X. For i = 2 and 3 it
    /// spins the container about Z, with the sign chosen by "left" in its name, and slerps the
    /// container's parent yaw toward yRotationAngle * WheelTurnLevel.
    /// </summary>
    void SpecailCar()
	{

		float turn = currentSpeed / WheelcurrentLevel;
        if (MenuController.menuState == MenuState.INGAME) {
            for (int i = 1; i < 4; i++) {
                if (i > 1) {
                    if (tireContainers[i].name.Contains("left")) {
				
				
				      tireContainers[i].Rotate(new Vector3(0, 0, -1), turn,Space.Self);
                    } else {
                        tireContainers[i].Rotate(new Vector3(0, 0, 1), turn, Space.Self);
                    }

				
				   tireContainers[i].parent.localRotation = Quaternion.Slerp(
				   	tireContainers[i].parent.localRotation, 
				   Quaternion.Euler(0f, yRotationAngle * WheelTurnLevel, 0f), 
				   Time.deltaTime * yanaYatmaSmooth);

				

                } else {
                    tireContainers[0].parent.Rotate(new Vector3(1, 0, 0), turn);
                }
            }
        }
	}



    public void AIColliderEnter(CollisionType collisionType, AIController aiController) {
        // Closing speed is positive when the player is faster. For example, 90 against 60 gives
        // 30.
        float closingSpeed = currentSpeed - aiController.speed;

        // The "Main Camera/camera" object must exist, and its Animation is enabled on every
        // contact, even one that changes nothing.
        var cameraAnimation = UnityEngine.GameObject.Find("Main Camera/camera").GetComponent<Animation>();
        
        cameraAnimation.enabled = true;


        if (GameController.carStatus == CarStatus.NORMAL && GameController.gameStatus == GameStatus.INGAME) {
            // Serious crash: an oncoming AI, or a same-direction AI hit at a closing speed of 25
            // or more that has not already crashed. A same-direction AI that is already crashed
            // and hit at 25 or more matches no branch and changes nothing.
            if (!aiController.isSameDirection || (closingSpeed >= 25f && !aiController.isCrashed)) {
                GameController.instance.playerMadeCrash();
                CameraController.instance.shakeCamera(currentSpeed);
                // The broken glass shows on the side where the AI car is.
                if (aiController.aiTransform.position.x < carTransform.position.x) {
                    InGameController.instance.displayBrokenGlass(true);
                } else {
                    InGameController.instance.displayBrokenGlass(false);
                }
                if (collisionType == CollisionType.RIGHT) {

                    // Endless and time-attack modes skip the crash animation but still realign the
                    // car.
                    if (ApplicationController.gameType != GameType.ENDLESS && ApplicationController.gameType != GameType.TIME_ATTACK)
                    {



                        cameraAnimation.Play("Fire");
                        inDeathAnimation = true;
                        nowTime = Time.time;

                    } 
                    // Every collision side follows the same steps: outside endless and time-attack
                    // modes, play "Fire" and start the 2-second death timer, then realign, which
                    // leaves the car blinking.
                    realignCar();
                }
                else if (collisionType == CollisionType.LEFT) {

                    if (ApplicationController.gameType != GameType.ENDLESS && ApplicationController.gameType != GameType.TIME_ATTACK)
                    {

                        cameraAnimation.Play("Fire");
                        inDeathAnimation = true;
                        nowTime = Time.time;
                    }
                    realignCar();
                    
                }
                else if (collisionType == CollisionType.FRONT) {

                    if (ApplicationController.gameType != GameType.ENDLESS && ApplicationController.gameType != GameType.TIME_ATTACK)
                    {

                        cameraAnimation.Play("Fire");
                        inDeathAnimation = true;
                        nowTime = Time.time;
                    }
                    realignCar();
                }
                else {
                    if (ApplicationController.gameType != GameType.ENDLESS && ApplicationController.gameType != GameType.TIME_ATTACK) {

                        cameraAnimation.Play("Fire");
                        inDeathAnimation = true;
                        nowTime = Time.time;
                    }
                    realignCar();
                }
                soundController.playFromPool(AudioType.CRASH);
                // Runs after realignCar, so the car ends at speed 0 instead of baseSpeed. It stays
                // put until gas is pressed, because BLINKING blocks another realign.
                stopCar();
                soundController.fadeOutCarEngineVolume();
                // Restarts the engine sound after 2 seconds unless the game is over.
                StartCoroutine(soundWait());
                aiController.isCrashed = true;
                aiController.switchStops(true);
            } else if (closingSpeed < 25f && collisionType == CollisionType.RIGHT) {
                if (!aiController.isCrashed) {
                    CameraController.instance.shakeCamera(currentSpeed);
                    aiController.isCrashed = true;
                    aiController.yRotation = 1f;
                    aiController.switchStops(true);

                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                }
            } else if (closingSpeed < 25f && collisionType == CollisionType.LEFT) {
                if (!aiController.isCrashed) {
                    CameraController.instance.shakeCamera(currentSpeed);
                    aiController.isCrashed = true;
                    aiController.yRotation = -1f;
                    aiController.switchStops(true);
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                }
            } else if (closingSpeed < 25f && collisionType == CollisionType.FRONT) {
                GameController.carStatus = CarStatus.SMALL_HIT;
                Vector3 position = carTransform.position;
                // Moves the car back so its front meets the AI's rear: z can only decrease, to aiZ
                // - aiHalfLength - halfLength.
                position.z = Mathf.Min(position.z, (aiController.aiTransform.position.z - aiController.halfLength) - this.halfLength);
                carTransform.position = position;
                if (!aiController.isCrashed) {
                    // Bounces speed below the AI's by half the closing speed. Player 40 against AI
                    // 30 gives min(40, 30 - 5) = 25, floored at 0.
                    currentSpeed = Mathf.Max(0f, Mathf.Min(currentSpeed, aiController.speed - (((currentSpeed - aiController.speed) * 0.5f))));
                    CameraController.instance.shakeCamera(currentSpeed);
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                    aiController.isCrashed = true;
                    aiController.switchStops(true);
                    float sideOffset = carTransform.position.x - aiController.transform.position.x;
                    // A lateral gap of more than 5 either way picks the AI's turn direction;
                    // within ±5 it goes straight.
                    if (sideOffset > 5f) {
                        aiController.yRotation = 1f;
                    } else if (sideOffset >= -5) {
                        aiController.yRotation = 0f;
                    } else {
                        aiController.yRotation = -1f;
                    }
                }
            } else if (closingSpeed < 25f && collisionType == CollisionType.BACK) {
                GameController.carStatus = CarStatus.SMALL_HIT;
                if (!aiController.isCrashed) {
                    CameraController.instance.shakeCamera(currentSpeed);
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                    // The AI is set to 2 below the player's speed and turns away from the player
                    // when the lateral gap is more than 1.
                    aiController.speed = Mathf.Max(0f, currentSpeed - 2f);
                    aiController.isCrashed = true;
                    aiController.switchStops(true);
                    float sideOffset = carTransform.position.x - aiController.transform.position.x;
                    if (sideOffset > 1f) {
                        aiController.yRotation = 1f;
                    } else if (sideOffset < -1f) {
                        aiController.yRotation = -1f;
                    } else {
                        aiController.yRotation = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends scrape effects by restoring handling, and ends a SMALL_HIT that was not replaced by
    /// another status.
    /// </summary>
    public void AIColliderExit() {
        currentStrafeSpeed = carData.upgradedHandling;
        if (GameController.carStatus == CarStatus.SMALL_HIT) {
            GameController.carStatus = CarStatus.NORMAL;
        }
    }

    private IEnumerator soundWait() {
        yield return new WaitForSeconds(2f);
        if (GameController.gameStatus != GameStatus.GAMEOVER) {
            soundController.setCarEngineSound(carData.engineSoundID);
            SoundController.instance.startCarEngineSound();
        }
    }

    /// <summary>
    /// Called while contact lasts. Side contact keeps scraping. Front contact in normal play holds
    /// the car 1 below the AI's speed (AI at 30 gives at most 29, floored at 0) and keeps it behind
    /// the AI's rear.
    /// </summary>
    public void AIColliderStay(CollisionType collisionType, AIController aiController) {
        if (collisionType == CollisionType.RIGHT) {
            handleRightSideHit();
        } else if (collisionType == CollisionType.LEFT) {
            handleLeftSideHit();
        } else if (collisionType == CollisionType.FRONT && GameController.gameStatus == GameStatus.INGAME && GameController.carStatus != CarStatus.CRASHED && GameController.carStatus != CarStatus.BLINKING) {
            currentSpeed = Mathf.Max(0f, Mathf.Min(this.currentSpeed, aiController.speed - 1f));
            Vector3 position = carTransform.position;
            position.z = Mathf.Min(position.z, (aiController.aiTransform.position.z - aiController.halfLength) - halfLength);
            carTransform.position = position;
        }
    }

    /// <summary>
    /// Lowers currentRPM by upgradedAcceleration * 170 per second until it reaches newRPM. With
    /// acceleration 20, the ramp from 2125 to 900 takes about 0.36 seconds. Meanwhile
    /// isChangingGear stops acceleration, drag and the RPM recompute. If RPM is already at or below
    /// newRPM, the flag is cleared in the same call.
    /// </summary>
    private IEnumerator changeGear(float newRPM) {
        isChangingGear = true;
        while (currentRPM > newRPM) {
            currentRPM -= this.cachedCarData.upgradedAcceleration * Time.deltaTime * 170f;
            yield return new WaitForEndOfFrame();
        }
        isChangingGear = false;
    }

    public CachedCarData cachedCarData {
        get {
            // Built once from the model's CarData on first access and never rebuilt afterwards.
            if (_cachedCarData == null) {
                CarData carWithModel = ApplicationController.getCarWithModel(model);
                this._cachedCarData = new CachedCarData(carWithModel);
            }
            return this._cachedCarData;
        }
    }

    public CarData carData {
        get {
            // Fetched once by model and kept.
            if (_carData == null) {
                _carData = ApplicationController.getCarWithModel(model);
            }
            return this._carData;
        }
    }
    public static CarController instance {
        get {
            // Uses the first CarController found. Unity's null check also triggers a new search
            // after the cached object is destroyed.
            if (_instance == null) {
                _instance = FindObjectOfType<CarController>();
            }
            return _instance;
        }
    }

    public string plate {
        get {
            // Stored per model in DataController.
            return DataController.instance.getPlateForCar(model);
        }
        set {
            DataController.instance.setPlateForCar(model, value);
        }
    }

    public Rect rect {
        get {
            // Footprint on the XZ plane, with y holding the rear z. A car at x 2, z 50 with half
            // extents 1 and 2 gives Rect(1, 48, 2, 4).
            return new Rect(carTransform.position.x - halfWidth, carTransform.position.z - halfLength, this.halfWidth * 2f, this.halfLength * 2f);
        }
    }

    private CachedCarData _cachedCarData;
  
    private CarData _carData;
    private bool isChangingGear;

	/// <summary>
	/// Index g is the lower speed bound of gear g. rpmForSpeed reads indices 1 to 7, and Update's
	/// shift thresholds use the same values.
	/// </summary>
	private float[]speedAtGears={0,25,50,75,102,130,150,175};

    public void enterDarkZone() {

    }

    public void enterLightZone() {
    }

    public void ExtraTimeColliderEnter() {
        // Both forward the extra-time road trigger to GameController.
        GameController.extraTimeRoadStarted();
    }

    public void ExtraTimeColliderExit() {
        GameController.extraTimeRoadEnded();
    }



	#region EXTRA LIFE

	/// <summary>
	/// Overwritten from carData in prepareForGame and resetCar.
	/// </summary>
	[HideInInspector]
	public bool hasExtraLife = true;

	#endregion
}
