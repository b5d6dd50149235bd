/*
 * Places scenery components on objects that are still inactive and fills in their fields. It then
 * activates the objects and steps frames until each component acts, checking the frame at which it
 * does. Activation comes last so that any start-up code on the components sees the fields already
 * set. Clip adds a named clip of given length and wrap mode to an object's Animation.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The small scripts on scenery prefabs, each placed and stepped until it acts.
/// </summary>
public class SceneryTests : TestScene
{
    static GameObject Placed(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static AnimationClip Clip(GameObject go, string name, float length, WrapMode mode = WrapMode.Once)
    {
        // Reuses an existing Animation so several clips can share one component.
        Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = mode };
        anim.AddClip(clip, name);
        return clip;
    }

    [Fact]
    public void AnimationScriptsActAtTheirPointsOfTheClip()
    {
        GameObject door = Placed("Door");
        AnimationActiveObject active = door.AddComponent<AnimationActiveObject>();
        active.obj = SceneBuilder.Child(door, "Shown");
        active.animClip = Clip(door, "open", 1f);
        // The hidden child is to be shown at 0.48 s into the one-second open clip. OnAnimationEnd
        // should put a Spark under Spot when the clip ends.
        active.time = 0.48f;
        OnAnimationEnd end = door.AddComponent<OnAnimationEnd>();
        end.animClip = active.animClip;
        end.particle = Engine.MakePrefab(new GameObject("Spark"));
        end.particleTr = SceneBuilder.Child(door, "Spot").transform;
        end.isFollow = true;
        door.SetActive(true);
        door.GetComponent<Animation>().Play("open");

        GameObject show = Placed("Show");
        AnimationOrderPlay order = show.AddComponent<AnimationOrderPlay>();
        GameObject model = SceneBuilder.Child(show, "Model");
        // Both clips clamp forever, so "b" can only start because AnimationOrderPlay moves on from
        // "a".
        order.animClips = new[] { Clip(model, "a", 0.5f, WrapMode.ClampForever), Clip(model, "b", 0.5f, WrapMode.ClampForever) };
        order.anim = model.GetComponent<Animation>();
        show.SetActive(true);

        GameObject idle = Placed("Idle");
        RandomAnimation random = idle.AddComponent<RandomAnimation>();
        random.anims = new[] { Clip(idle, "a", 0.5f), Clip(idle, "b", 0.5f) };
        // With weights 0 and 1, RandomAnimation is expected to pick "b".
        random.p = new[] { 0, 1 };
        idle.SetActive(true);

        GameObject hum = Placed("Hum");
        AudioSource audio = hum.AddComponent<AudioSource>();
        audio.clip = new AudioClip();
        AduioWithAnimation sound = hum.AddComponent<AduioWithAnimation>();
        sound.animation = hum.AddComponent<Animation>();
        sound.ani = Clip(hum, "hum", 1f, WrapMode.Loop);
        hum.AddComponent<MusicManager>();
        hum.SetActive(true);
        sound.animation["hum"].time = 0;
        // The hum is a looping clip, and its audio is expected to play once per loop; GameState is
        // set to Running first.
        Master.GameState = GameState.Running;

        Step(15);
        // The shown object is still hidden after 15 frames and appears on the 16th. The spark is
        // placed within the next six frames, while "b" takes over.
        Assert.False(active.obj.activeSelf);
        Assert.Equal("a", order.curAnimName);
        Assert.Single(audio.playedClips);
        Step(1);
        Assert.True(active.obj.activeSelf);
        Assert.Equal(0, end.particleTr.childCount);
        Step(6);
        Assert.Equal("Spark(Clone)", end.particleTr.GetChild(0).name);
        Assert.Equal("b", order.curAnimName);
        Assert.True(idle.GetComponent<Animation>().IsPlaying("b"));
        // After 17 more frames both ordered clips are done and the component disables itself. The
        // hum has played twice, and still only one spark exists.
        Step(17);
        Assert.False(order.enabled);
        Assert.Equal(2, audio.playedClips.Count);
        Assert.Equal(1, end.particleTr.childCount);
    }

    [Fact]
    public void AnimationByDistanceWaitsForThePlayer()
    {
        // BuildEditor provides the PlayerControl whose distance is measured.
        SceneBuilder.BuildEditor(out _);
        GameObject statue = Placed("Statue");
        AnimationByDistance byDistance = statue.AddComponent<AnimationByDistance>();
        byDistance.animClip = Clip(statue, "wave", 1f);
        byDistance.activeDistance = 30;
        statue.SetActive(true);
        Step(2);
        Assert.False(statue.GetComponent<Animation>().isPlaying);
        // At z -29 the player is within the 30-unit activeDistance, so the wave starts on the next
        // frame.
        PlayerControl.Instance.transform.position = new Vector3(0, 0, -29);
        Step(1);
        Assert.True(statue.GetComponent<Animation>().IsPlaying("wave"));
    }

    [Fact]
    public void SceneryShowsSavedRoleSceneSkyCurveAndPoints()
    {
        // The saved RoleIndex 1 should show only R1 and hide R0.
        PlayerPrefs.SetInt("RoleIndex", 1);
        GameObject role = Placed("Role");
        RoleTransformer transformer = role.AddComponent<RoleTransformer>();
        transformer.transformers = new[] { SceneBuilder.Child(role, "R0"), SceneBuilder.Child(role, "R1") };
        role.SetActive(true);
        Assert.False(transformer.transformers[0].activeSelf);
        Assert.True(transformer.transformers[1].activeSelf);

        Material mat = new Material(Shader.Find("Unlit/Texture"));
        GameObject sky = Placed("Sky");
        SkyBoxSet skyBox = sky.AddComponent<SkyBoxSet>();
        skyBox.mat = mat;
        skyBox.skyBoxs = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        skyBox.groundsManager = Placed("Grounds").AddComponent<GroundManager>();
        // SceneID 2 is expected to pick the second sky texture.
        skyBox.groundsManager.SceneID = 2;
        sky.SetActive(true);

        GameObject view = Placed("View");
        CurveViewManager curve = view.AddComponent<CurveViewManager>();
        curve.materials = new[] { mat };
        curve.showFog = true;
        curve.distance = 50;
        curve.range = 2;
        curve.damp = Mathf.PI * 15;
        view.SetActive(true);
        // Activating CurveViewManager swaps the material's shader to Custom/Curve and sets _Dist
        // from distance.
        Assert.Equal("Custom/Curve", mat.shader.name);
        Assert.Equal(50, mat.GetFloat("_Dist"));
        Step(2);
        Assert.Same(skyBox.skyBoxs[1], mat.mainTexture);
        // After two frames _QOffset.x reaches 2 and _FogFar reads 100. Reset sets _QOffset back to
        // zero.
        Assert.Equal(2, mat.GetVector("_QOffset").x, 3);
        Assert.Equal(100, mat.GetFloat("_FogFar"));
        curve.Reset();
        Assert.Equal(Vector4.zero, mat.GetVector("_QOffset"));

        foreach (int transition in new[] { 0, 1 })
        {
            GameObject node = Placed("Node");
            SceneBuilder.Child(node, "Start");
            SceneBuilder.Child(node, "End");
            SceneBuilder.Child(node, "End2");
            MapNode map = node.AddComponent<MapNode>();
            map.transitionType = transition;
            node.SetActive(true);
            Assert.Equal("End", map.EndPoint.name);
            // EndPoint is always the End child, while EndPoint2 is set only for a transitionType
            // above 0.
            Assert.Equal(transition > 0, map.EndPoint2 != null);
        }
    }

    [Fact]
    public void FallingPieceLeavesItsEffectOnTheGround()
    {
        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        // The ground box is 1 unit high, centred at y -0.5, so its top face lies at y 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        GameObject rock = Placed("Rock");
        rock.transform.position = new Vector3(2, 3, 3);
        rock.AddComponent<SphereCollider>().isTrigger = true;
        OnHitGround hit = rock.AddComponent<OnHitGround>();
        hit.particle = Engine.MakePrefab(new GameObject("Dust"));
        rock.SetActive(true);
        Step(2);
        Assert.Null(GameObject.Find("Dust(Clone)"));
        rock.transform.position = new Vector3(2, 0.5f, 3);
        Step(1);
        // At y 3 the trigger is clear of the ground and no dust appears. Moved to y 0.5, the
        // default 0.5 radius sphere touches the top face, and the dust is placed at the rock's x
        // and z on the ground, (2, 0, 3).
        Assert.Equal(new Vector3(2, 0, 3), GameObject.Find("Dust(Clone)").transform.position);
    }
}
