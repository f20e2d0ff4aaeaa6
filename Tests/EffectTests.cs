/*
 * Builds small object trees by hand to check how sorting groups and effects give renderers their
 * sorting orders and layers. A pooled effect is also run through obtain, follow, finish and reuse
 * on the engine's clock. Fresh.Start gives each test an empty scene, and the pooled test also
 * resets Audio and ObjectPool.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void A_sorting_group_numbers_its_mesh_renderers_depth_first()
    {
        Fresh.Start();
        GameObject root = Scene.Object("Group");
        UISortingGroup group = root.AddComponent<UISortingGroup>();
        MeshRenderer r0 = root.AddComponent<MeshRenderer>();
        GameObject a = Scene.Object("A", root), b = Scene.Object("B", root);
        MeshRenderer ra = a.AddComponent<MeshRenderer>(), ra1 = Scene.Object("A1", a).AddComponent<MeshRenderer>();
        MeshRenderer rb = b.AddComponent<MeshRenderer>();

        // Numbering starts one above the given 10 and goes depth-first: the root, A, A's child A1,
        // then B, giving 11 to 14.
        group.setSortingIndex("UI", 10);

        Assert.Equal(new[] { 11, 12, 13, 14 }, new[] { r0.sortingOrder, ra.sortingOrder, ra1.sortingOrder, rb.sortingOrder });
        Assert.Equal("UI", ra1.sortingLayerName);
    }

    [Fact]
    public void An_effect_sets_the_sorting_layer_down_its_tree()
    {
        Fresh.Start();
        GameObject root = Scene.Object("Fx");
        Effect effect = root.AddComponent<Effect>();
        MeshRenderer r0 = root.AddComponent<MeshRenderer>();
        GameObject a = Scene.Object("A", root), b = Scene.Object("B", root);
        MeshRenderer ra = a.AddComponent<MeshRenderer>(), rb = b.AddComponent<MeshRenderer>();
        MeshRenderer ra1 = Scene.Object("A1", a).AddComponent<MeshRenderer>();

        // With true each level down adds one: the root gets 5, A and B get 6, and A1 gets 7; with
        // false all of them take 2.
        effect.applySortingLayer(root.transform, "Fx", 5, true);
        Assert.Equal(new[] { 5, 6, 6, 7 }, new[] { r0.sortingOrder, ra.sortingOrder, rb.sortingOrder, ra1.sortingOrder });
        effect.applySortingLayer(root.transform, "Top", 2, false);
        Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { r0.sortingOrder, ra.sortingOrder, rb.sortingOrder, ra1.sortingOrder });
        Assert.Equal("Top", ra1.sortingLayerName);
    }

    [Fact]
    public void A_pooled_effect_plays_follows_its_target_and_returns_to_the_pool_when_done()
    {
        Fresh.Start(typeof(Audio), typeof(ObjectPool));
        GameObject prefab = Scene.Object("Spark");
        Effect spark = prefab.AddComponent<Effect>();
        spark.audioName = "Spark";
        // The particle system's 0.45 s duration is what ends the effect.
        prefab.AddComponent<ParticleSystem>().duration = 0.45f;
        Resources.Register("Spark", prefab);
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(3, 4, 0);
        target.transform.eulerAngles = new Vector3(0, 0, 30);

        Effect effect = ObjectPool.Obtain("Spark").GetComponent<Effect>();
        // Obtaining plays the effect's sound at once.
        Assert.Equal("Spark", MasterAudio.Played[0].name);
        Engine.Run(0.9f);
        // Show restarts the particles from time 0.
        effect.setFollow(target.transform, true).show();
        Assert.True(effect.particle.isPlaying);
        Assert.Equal(0, effect.particle.time);
        // One frame later the effect has taken the target's position and its 30-degree turn.
        Engine.Frame(1 / 60f);
        Assert.True(new Vector3(3, 4, 0) == effect.transform.position);
        Assert.Equal(30, effect.transform.eulerAngles.z, 3);

        // 0.35 s after show it is still out; by 0.55 s, past the 0.45 s duration, it is back in
        // the pool and inactive.
        Engine.Run(0.35f);
        Assert.True(effect.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(effect.gameObject.activeSelf);

        // The pool hands back the same object, which plays its sound again and restarts its
        // particles.
        Assert.Same(effect, ObjectPool.Obtain("Spark").GetComponent<Effect>());
        Assert.Equal(2, MasterAudio.Played.Count);
        Assert.True(effect.particle.isPlaying);
    }

    [Fact]
    public void A_nested_sorting_group_numbers_after_the_orders_taken_and_the_outer_group_goes_on_after_it()
    {
        Fresh.Start();
        GameObject root = Scene.Object("Group");
        UISortingGroup group = root.AddComponent<UISortingGroup>();
        MeshRenderer r0 = root.AddComponent<MeshRenderer>();
        GameObject inner = Scene.Object("Inner", root);
        inner.AddComponent<UISortingGroup>();
        MeshRenderer ri = inner.AddComponent<MeshRenderer>(), ri1 = Scene.Object("I1", inner).AddComponent<MeshRenderer>();
        MeshRenderer rb = Scene.Object("B", root).AddComponent<MeshRenderer>();

        // The inner group's renderers take 12 and 13 in the outer count, and B goes on at 14.
        group.setSortingIndex("UI", 10);

        Assert.Equal(new[] { 11, 12, 13, 14 }, new[] { r0.sortingOrder, ri.sortingOrder, ri1.sortingOrder, rb.sortingOrder });
    }
}
