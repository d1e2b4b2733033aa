/*
 * Tests single components outside the levels: the SoundManager singleton, the Tiled map helpers,
 * the particle effect helpers and two ICTools functions. Make builds an inactive object, so each
 * component's fields can be set before SetActive(true) runs its Awake.
 */
using Tiled2Unity;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>A new object in the running scene whose components get their fields before Awake.</summary>
    static GameObject Make(params System.Type[] types)
    {
        var go = new GameObject("Part");
        // Components added to an inactive object do not wake until it is activated.
        go.SetActive(false);
        foreach (System.Type t in types) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void SoundManagerKeepsTheFirstAndPlaysClips()
    {
        SoundManager first = SoundManager.instance;
        // A copy of the SoundManager's object is destroyed within a frame, and the first instance
        // stays the singleton.
        GameObject second = Object.Instantiate(first.gameObject);
        Run("wait 0.02");
        Assert.True(second == null);
        Assert.Same(first, SoundManager.instance);

        var a = new AudioClip();
        var b = new AudioClip();
        first.PlaySingle(a);
        Assert.Same(a, first.Sound.clip);
        Assert.True(first.Sound.isPlaying);
        first.Sound.pitch = 2;
        first.RandomizeSfx(b);
        Assert.Same(b, first.Sound.clip);
        // RandomizeSfx replaces the pitch of 2 with a value from 0.8 to 1.
        Assert.InRange(first.Sound.pitch, 0.8f, 1f);

        // A new start replaces the instance, so the singleton does not carry over between starts.
        Program.Start();
        Assert.NotSame(first, SoundManager.instance);
    }

    [Fact]
    public void TiledPartsAnimateSetOpacityAndSortingAndImportLeftoversLog()
    {
        GameObject go = Make(typeof(MeshRenderer), typeof(TileAnimator), typeof(TiledInitialShaderProperties), typeof(SortingLayerExposer), typeof(ImportBehaviour));
        var animator = go.GetComponent<TileAnimator>();
        // With start 1, duration 1 and a 3 s cycle, the samples at 0.5, 1.5, 2.5, 3.5 and 4.5 s
        // show the tile only at 1.5 and at 4.5, which is 1.5 s into the second cycle.
        animator.StartTime = 1;
        animator.Duration = 1;
        animator.TotalAnimationTime = 3;
        go.GetComponent<TiledInitialShaderProperties>().InitialOpacity = 0.5f;
        go.GetComponent<SortingLayerExposer>().SortingOrder = 3;
        go.GetComponent<SortingLayerExposer>().SortingLayerName = "Front";
        go.SetActive(true);
        var renderer = go.GetComponent<MeshRenderer>();
        Assert.Equal(0.5f, renderer.material.GetColor("_Color").a);
        Assert.Equal("Front", renderer.sortingLayerName);
        Assert.Equal(3, renderer.sortingOrder);

        int errors = Debug.errors.Count;
        bool[] shown = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            Run("wait 0.5");
            shown[i] = renderer.enabled;
            Run("wait 0.5");
        }
        Assert.Equal(new[] { false, true, false, false, true }, shown);
        // The leftover import component logs the 300 new errors during these five seconds.
        Assert.Equal(errors + 300, Debug.errors.Count);
    }

    [Fact]
    public void EffectsDestroyRotateAndRestart()
    {
        GameObject burst = Make(typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
        burst.GetComponent<ParticleSystem>().duration = 0.3f;
        burst.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        GameObject empty = Make(typeof(CFX_AutodestructWhenNoChildren));
        GameObject rotating = Make(typeof(CFX2_AutoRotate), typeof(CFX_Demo_RandomDir), typeof(TestScript));
        rotating.GetComponent<CFX_Demo_RandomDir>().min = new Vector3(0, 0, 20);
        rotating.GetComponent<CFX_Demo_RandomDir>().max = new Vector3(0, 0, 40);
        GameObject camera = Make(typeof(CFX_Demo_RotateCamera));
        camera.transform.position = new Vector3(10, 0, 0);
        camera.GetComponent<CFX_Demo_RotateCamera>().rotationCenter = Make().transform;
        camera.GetComponent<CFX_Demo_RotateCamera>().speed = 90;
        GameObject fix = Make(typeof(CFX_ShurikenThreadFix));
        var child = new GameObject("Child", typeof(ParticleSystem));
        child.transform.parent = fix.transform;
        foreach (GameObject go in new[] { burst, empty, rotating, camera, fix }) go.SetActive(true);
        // RandomDir sets z between its min and max as soon as the object wakes.
        Assert.InRange(rotating.transform.eulerAngles.z, 20, 40);

        // The thread fix keeps the child's emission off until a frame has passed, then enables it
        // and plays the particles.
        Assert.False(child.GetComponent<ParticleSystem>().enableEmission);
        Run("wait 0.02");
        Assert.True(child.GetComponent<ParticleSystem>().enableEmission);
        Assert.True(child.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(empty == null);
        Run("wait 0.98");
        // OnlyDeactivate makes the burst switch off, rather than be destroyed, once its 0.3 s
        // duration has run.
        Assert.False(burst.activeSelf);
        Assert.True(burst != null);
        Assert.Equal(40f, rotating.transform.eulerAngles.y, 0);
        Assert.NotEqual(0f, rotating.transform.eulerAngles.z);
        // At speed 90 around a center at the origin, the camera turns from (10, 0, 0) a quarter
        // turn in one second, to z = -10.
        Assert.Equal(-10f, camera.transform.position.z, 0);

        // Clearing the static flag freezes the camera for half a second. It is set back so that
        // later objects rotate.
        CFX_Demo_RotateCamera.rotating = false;
        Run("wait 0.5");
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(-10f, camera.transform.position.z, 0);
    }

    [Fact]
    public void AddChildPlacesACopyAndMauClampsTheWidth()
    {
        GameObject parent = Make();
        parent.layer = 5;
        parent.transform.position = new Vector3(3, 4);
        GameObject prefab = Engine.MakePrefab(new GameObject("Row"));
        prefab.transform.position = new Vector3(7, 7);
        GameObject copy = ICTools.AddChild(parent, prefab);
        Assert.Same(parent.transform, copy.transform.parent);
        Assert.Equal(Vector3.zero.ToString(), copy.transform.localPosition.ToString());
        Assert.Equal(5, copy.layer);
        // The width is clamped to 0..1, so 1.5 gives 1 and -0.5 gives 0.
        Assert.Equal(1f, ICTools.Mau(1.5f).width);
        Assert.Equal(0f, ICTools.Mau(-0.5f).width);
    }
}
