/*
 * Registers the race's loadable objects and builds the car data. RacePrefabs stores eight road
 * themes, a traffic controller with three AI cars, the crash particle and the Starting marker
 * under resource paths through Host.AddResource. Cars fills ApplicationController with three cars
 * and CarSelect with tire and car prefabs from CarPrefab, all sharing one skid mark, muzzle and
 * flare object. RaceWorld adds the sound controller, the extra-time stretches and the plate
 * renderer. Renderer and Clip give every part its own named material or clip.
 */
using System;
using UnityEngine;

/// <summary>
/// The race's world: the road themes, the traffic and its cars, the crash particle, the
/// checkpoint marker, the player's cars with their parts, the sound, the extra-time stretches and
/// the plate, as blank placeholders for the art.
/// </summary>
public static partial class Scenes
{
    static readonly string[] Levels = { "Spring", "Summer", "Autumn", "Winter" };

    static partial void RacePrefabs()
    {
        foreach (string level in Levels) {
            // Each season gets a normal theme and a Low theme, keyed Theme/Spring, Theme/SpringLow
            // and so on, eight in all.
            Host.AddResource("Theme/" + level, Theme(level));
            Host.AddResource("Theme/" + level + "Low", Theme(level + "Low"));
        }

        GameObject go = Obj("TrafficControllerLow");
        TrafficController traffic = go.AddComponent<TrafficController>();
        traffic.enabled = false; // GameController turns the traffic on when the run starts
        // Each AI car goes through Host.Prefab inside AICar before it is listed here.
        traffic.AIPrefabs = new GameObject[] {
            AICar("car", 2f, 0.9f, AudioType.SMALL_HORN),
            AICar("van", 2.5f, 1f, AudioType.MEDIUM_HORN),
            AICar("truck", 4f, 1.2f, AudioType.BIG_HORN)
        };
        Host.AddResource("General/TrafficControllerLow", go);

        go = Obj("crashParticle");
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material { name = "crash" };
        go.AddComponent<ParticleSortingLayer>().renderQueue = 3100;
        Host.AddResource("Particles/crashParticle", go);

        go = Obj("Starting");
        go.AddComponent<MeshRenderer>();
        Host.AddResource("Starting", go);
    }

    /// <summary>A theme's road: six tiles of 50 one after another from the start, and its light zone.</summary>
    static GameObject Theme(string name)
    {
        GameObject go = Obj(name);
        LevelController level = go.AddComponent<LevelController>();
        level.enabled = false; // GameController.carReady turns it on
        // Tiles are spaced by the controller's own tileLength, so changing that field moves them
        // too; with 50, Tile5 sits at z 250.
        level.tiles = new Transform[6];
        for (int i = 0; i < level.tiles.Length; i++) {
            GameObject tile = Obj("Tile" + i, go);
            tile.AddComponent<MeshRenderer>();
            tile.transform.position = new Vector3(0f, 0f, i * level.tileLength);
            level.tiles[i] = tile.transform;
        }
        level.lightZoneTransform = Obj("LightZone", go).transform;
        return go;
    }

    static GameObject AICar(string name, float halfLength, float halfWidth, AudioType horn)
    {
        GameObject go = Obj(name);
        AIController ai = go.AddComponent<AIController>();
        ai.halfLength = halfLength;
        ai.halfWidth = halfWidth;
        ai.hornType = horn;
        Renderer(go, "body");
        // Only the two stop lights are kept in stopRenderers; the body renderer is built but not
        // stored.
        ai.stopRenderers = new Renderer[] { Renderer(go, "stop_left"), Renderer(go, "stop_right") };
        return Host.Prefab(go);
    }

    static MeshRenderer Renderer(GameObject parent, string name)
    {
        MeshRenderer r = Obj(name, parent).AddComponent<MeshRenderer>();
        // Each renderer gets a new material named after the part, so no two parts share one.
        r.sharedMaterial = new Material { name = name };
        return r;
    }

    static partial void Cars(GameObject canvas)
    {
        ApplicationController app = Obj("ApplicationController").AddComponent<ApplicationController>();
        app.cars = new CarData[3];
        for (int i = 0; i < app.cars.Length; i++) {
            // Colours, decals and tires are built inside the loop, so each car owns its arrays,
            // and its lastSelected values are the first entries of those same arrays.
            CarColor[] colors = { new CarColor { color = Color.red }, new CarColor { color = Color.blue } };
            CarDecal[] decals = { new CarDecal(), new CarDecal() };
            CarTire[] tires = { new CarTire { folder = "0" }, new CarTire { folder = "1" } };
            // Stats rise with the index. Max speed, handling and acceleration are 160, 45 and 40
            // for moto0, 180, 50 and 45 for moto1, and 200, 55 and 50 for moto2. Braking stays at
            // 60, moto1 alone has the extra life, and moto2 alone is the whole model.
            app.cars[i] = new CarData {
                model = "moto" + i,
                availableColors = colors,
                availableDecals = decals,
                availableTires = tires,
                hasExtraLife = i == 1,
                upgradedMaxSpeed = 160f + 20f * i,
                upgradedBraking = 60f,
                upgradedHandling = 45f + 5f * i,
                upgradedAcceleration = 40f + 5f * i,
                engineSoundID = i,
                lastSelectedColor = colors[0],
                lastSelectedDecal = decals[0],
                lastSelectedTire = tires[0],
                lowPolyTires = new CarTire { folder = "0" },
                iswholemodel = i == 2
            };
        }

        CarSelect select = Obj("CarSelect").AddComponent<CarSelect>();
        select.Tiers_Prefab = new GameObject[2];
        for (int i = 0; i < select.Tiers_Prefab.Length; i++) {
            GameObject tire = Obj("tire" + i);
            tire.AddComponent<MeshRenderer>();
            select.Tiers_Prefab[i] = Host.Prefab(tire);
        }
        GameObject skidMark = Obj("skidMark");
        skidMark.AddComponent<TrailRenderer>();
        skidMark.AddComponent<ParticleSystem>();
        GameObject muzzle = Obj("muzzle");
        muzzle.AddComponent<ParticleSystem>();
        GameObject flare = Obj("flare");
        flare.AddComponent<MeshRenderer>();
        // The three objects go through Host.Prefab, but it is these same objects that every car
        // receives below.
        Host.Prefab(skidMark);
        Host.Prefab(muzzle);
        Host.Prefab(flare);
        // One main view per car data entry, in the same order, so CarPrefabMainView[i] matches
        // cars[i].
        select.CarPrefabMainView = new GameObject[app.cars.Length];
        for (int i = 0; i < app.cars.Length; i++) {
            select.CarPrefabMainView[i] = Host.Prefab(CarPrefab(app.cars[i].model, skidMark, muzzle, flare));
        }
    }

    /// <summary>
    /// A player's car with every part CarController, GameFlareController, RotationFactorNow and
    /// CarTrailFire use.
    /// </summary>
    static GameObject CarPrefab(string model, GameObject skidMark, GameObject muzzle, GameObject flare)
    {
        GameObject go = Obj(model);
        CarController car = go.AddComponent<CarController>();
        car.model = model;
        car.halfWidth = 0.5f;
        car.halfLength = 1.2f;
        car.speedFactor = 0.4f;
        car.cameraOffsetY = 0.5f;
        car.cameraOffsetZ = -1f;

        GameObject body = Obj("Moto0", go);
        GameObject headstock = Obj("Headstock", body);
        // The tire index decides placement. Indices 0 and 1 hang on Headstock at z 0.9, and 2 and
        // 3 hang on the body at z -0.9. Even indices sit at x -0.2 and odd at 0.2, so back_right
        // (3) lands at (0.2, 0.3, -0.9).
        string[] tires = { "front_left", "front_right", "back_left", "back_right" };
        car.tireContainers = new Transform[tires.Length];
        for (int i = 0; i < tires.Length; i++) {
            GameObject axle = Obj("axle_" + tires[i], i < 2 ? headstock : body);
            axle.transform.localPosition = new Vector3(i % 2 == 0 ? -0.2f : 0.2f, 0.3f, i < 2 ? 0.9f : -0.9f);
            car.tireContainers[i] = Obj("tire_" + tires[i], axle).transform;
        }
        Renderer(body, "body");
        Renderer(body, "light_ground");
        car.stopsRenderer = Renderer(body, "stop_left");
        car.skidMark = skidMark;
        car.muzzleContainers = new Transform[] { Obj("muzzle_left", body).transform, Obj("muzzle_right", body).transform };
        car.muzzlePrefab = muzzle;
        car.lightProbeAnchor = Obj("LightProbeAnchor", go).transform;
        GameObject plate = Obj("plate", body);
        plate.AddComponent<MeshCollider>();
        car.plateTransform = plate.transform;
        car.shadowGameTransform = Obj("shadow_game", go).transform;
        car.shadowGarageTransform = Obj("shadow_garage", go).transform;
        // GasNo is made with false and carries the trail fire with a single animated PartFire
        // child.
        car.GasNo = Obj("GasNo", go, false);
        CarTrailFire fire = car.GasNo.AddComponent<CarTrailFire>();
        fire.animMaterial = new Material { name = "fire" };
        GameObject partFire = Obj("PartFire", car.GasNo);
        partFire.AddComponent<Animation>();
        fire.PartFire = new GameObject[] { partFire };

        GameFlareController flares = go.AddComponent<GameFlareController>();
        flares.flares = new GameStopFlare[] {
            new GameStopFlare { container = Obj("flare_left", body).transform },
            new GameStopFlare { container = Obj("flare_right", body).transform }
        };
        flares.flarePrefab = flare;

        RotationFactorNow speedometer = go.AddComponent<RotationFactorNow>();
        GameObject dashboard = Obj("Dashboard", headstock);
        // The needle sits on the dashboard under Headstock, so it is a child of the same part as
        // the front tires.
        speedometer.Obj = Obj("Needle", dashboard);
        Obj("Display", dashboard).AddComponent<TextMesh>();
        speedometer.nowCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        speedometer.roFactor = 200f;
        speedometer.AllFactor = -240f;
        return go;
    }

    static partial void RaceWorld(GameObject canvas)
    {
        GameObject go = Obj("SoundController");
        SoundController sound = go.AddComponent<SoundController>();
        sound.audioCarEngine = Obj("Engine", go).AddComponent<AudioSource>();
        sound.audioBrake = Obj("Brake", go).AddComponent<AudioSource>();
        sound.pool = new AudioSource[4];
        for (int i = 0; i < sound.pool.Length; i++) {
            sound.pool[i] = Obj("Pool" + i, go).AddComponent<AudioSource>();
        }
        // Three engine clips, one for each engineSoundID (0, 1 and 2) that Cars assigns.
        sound.engineSounds = new AudioClip[3];
        for (int i = 0; i < sound.engineSounds.Length; i++) {
            sound.engineSounds[i] = Clip("engine" + i);
        }
        // clips is indexed by casting an AudioType. This matches Enum.GetNames only while the
        // enum's values run 0, 1, 2 without gaps, because GetNames returns the names in value
        // order.
        string[] names = Enum.GetNames(typeof(AudioType));
        sound.clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++) {
            sound.clips[i] = Clip(names[i]);
        }
        sound.audioBrake.clip = sound.clips[(int)AudioType.BRAKE];

        go = Obj("ExtraTimeController");
        ExtraTimeController extraTime = go.AddComponent<ExtraTimeController>();
        extraTime.enabled = false; // GameController.carReady turns it on
        extraTime.extraTimes = new Transform[3];
        for (int i = 0; i < extraTime.extraTimes.Length; i++) {
            GameObject stretch = Obj("ExtraTime" + i, go);
            stretch.AddComponent<MeshRenderer>();
            extraTime.extraTimes[i] = stretch.transform;
        }

        go = Obj("PlateRenderer");
        go.AddComponent<PlateRenderer>().plateText = go.AddComponent<TextMesh>();
    }

    static AudioClip Clip(string name)
    {
        // One second of mono audio at 44100 Hz, created without sample data and not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
