// The host's part: builds the scene objects the scripts expect, as Unity loads a scene (each object
// inactive, its fields set, then activated), then runs the player loop until stopped, printing the
// FPS label each time its text changes. The tests build their scenes through Scene too.
using System;
using UnityEngine;

public static class Scene
{
    public static T Build<T>(string name, Action<T> setFields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setFields(component);
        go.SetActive(true);
        return component;
    }

    public static UILabel BuildFpsLabel()
    {
        var label = Build<UILabel>("FpsLabel", l => { });
        Build<FPSDisplay>("FPSDisplay", f => f.lbFps = label);
        return label;
    }

    public static Leaf_Scroll_Guide BuildScrollGuide()
    {
        return Build<Leaf_Scroll_Guide>("ScrollGuide", g =>
        {
            g.tnTarget = new GameObject("ScrollItem").transform;
            g.goArrow = new GameObject("GuideArrow");
            g.mAnimation = g.gameObject.AddComponent<Animation>();
        });
    }

    /// <summary>The battle scene's camera and managers, which set their ins as they wake.</summary>
    public static void BuildBattle()
    {
        Build<PGameCam>("GameCam", c => c.shakeBody = c.gameObject.AddComponent<ShakeBody>());
        Build<UnitManager>("UnitManager", m => { });
        Build<SkillResourcesHolder>("SkillResourcesHolder", h => h.skillCancelCasting = h.gameObject.AddComponent<Skill_CancelCasting>());
    }
}

static class Program
{
    static void Main()
    {
        var label = Scene.BuildFpsLabel();
        Scene.BuildScrollGuide().Play();
        Scene.BuildBattle();

        string shown = null;
        while (true)
        {
            EngineLoop.Run(float.PositiveInfinity, () => label.text != shown);
            shown = label.text;
            Console.WriteLine(shown);
        }
    }
}
