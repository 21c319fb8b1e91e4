// The console player's scenes, in build order, standing in for the Unity editor's scene files: each
// creates the project's objects and hands them to each other. Camera heights and sizes are picked so
// that the camera's climb to 155 and readings 0 to 25, reading = (169.5 - y) / 5.875, fit on screen.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // Unity's Screen.width and Screen.height can only be read; in this stub they are set,
        // which fixes the player's screen at 1024 by 768.
        Screen.width = 1024;
        Screen.height = 768;
        Host.scenes.Clear();
        Host.scenes.Add(("Init", BuildInit));
        Host.scenes.Add(("Titel", BuildTitel));
        Host.scenes.Add(("Gameplay", BuildGameplay));
    }

    private static GameObject Add(string name, float x, float y, float z)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        Host.Add(gameObject);
        return gameObject;
    }

    /// <summary>A blank placeholder clip.</summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Unity's Texture2D is built with a width and a height; this stub's texture is made without
    /// either and carries only its name.
    /// </summary>
    private static Texture2D Splash() => new Texture2D { name = "splash" };

    private static Renderer PaleBlue(GameObject gameObject)
    {
        var renderer = gameObject.AddComponent<Renderer>();
        renderer.material.color = new Color(0.739f, 0.879f, 1, 1);
        return renderer;
    }

    private static void BuildInit()
    {
        GameObject camera = Add("Main Camera", 0, 1, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AntiAlias>();
        camera.AddComponent<LoadFirstScene>();
        camera.AddComponent<GetPrefs>();
    }

    private static void BuildTitel()
    {
        GameObject camera = Add("UI Camera", 0, 1, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<MovieClipOverlayCameraBehaviour>();
        var titel = camera.AddComponent<Titel>();
        titel.theClickSnd = Clip("click");
        titel.splashBlende = Splash();
    }

    private static void BuildGameplay()
    {
        GameObject ui = Add("UI Camera", 0, 1, -10);
        ui.AddComponent<Camera>();
        ui.AddComponent<MovieClipOverlayCameraBehaviour>();
        ui.AddComponent<Schieber>();
        var gameplay = ui.AddComponent<GameplayUI>();
        ui.AddComponent<AudioSource>();

        // CamPos moves the camera to x = 10.5 on this landscape screen.
        GameObject action = Add("Action Camera", 5, 40, -100);
        var actionCam = action.AddComponent<Camera>();
        actionCam.orthographicSize = 80;
        action.AddComponent<CamPos>();
        GameObject measurePoint = Add("Measure Point", 0, 169.5f, 0);
        gameplay.theClickSnd = Clip("click");
        gameplay.theDropSnd = Clip("drop");
        gameplay.theLoop = Clip("loop");
        gameplay.splashBlende = Splash();
        gameplay.actionCam = actionCam;
        gameplay.measurelinePt = measurePoint;

        GameObject fluid = Add("Beaker Fluid", 0, -35, 0);
        PaleBlue(fluid);
        fluid.AddComponent<FluessigkeitUmschlag>();
        GameObject stirrer = Add("Stirrer", 0, -40, 0);
        PaleBlue(stirrer);
        stirrer.AddComponent<RuehrCapsule>();
        GameObject splash = Add("Splash Particles", 0, -30, 0);
        splash.AddComponent<ParticleSystem>();
        splash.AddComponent<FluidParticles>();
        GameObject drops = Add("Pipette Particles", 0, -4, 0);
        drops.AddComponent<ParticleSystem>();
        var dropping = drops.AddComponent<FluidPipetteparticle>();
        dropping.theDropSnd = Clip("drop");
        dropping.fluidparticles = splash;
        dropping.fluid = fluid;
        dropping.ruehrer = stirrer;

        // The drop prefab stays out of the scene until PipetteFluid.addTropfen clones it.
        var tropfen = new GameObject("Tropfen");
        tropfen.AddComponent<TropfenJS>().tropfenSphere = tropfen;
        GameObject pipette = Add("Pipette Fluid", 0, 97.45921f, 0);
        pipette.transform.localScale = new Vector3(1, 1, 20);
        var pipetteFluid = pipette.AddComponent<PipetteFluid>();
        pipetteFluid.tropfen = tropfen;
        pipetteFluid.pipetteparticles = drops;
        pipetteFluid.actionCam = action;
        Add("Tap", 0, 0, 0).AddComponent<Griff>();
    }
}
