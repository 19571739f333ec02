/*
 * Builds at run time what a scene would hold: an orthographic camera at z = -10, a God object
 * carrying the SDK, purchase and God components, then the UI and Background prefabs from
 * Resources, renamed to drop the (Clone) suffix.
 */
using UnityEngine;

/// <summary>
/// 启动：做场景做的事。主摄像机，带 GameSdksManager 的 God 物体，再实例化界面和背景。
/// </summary>
public static class GameStart
{
    public static void Load()
    {
        // 正交摄像机，中心在 x = 0，半高 10
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Camera c = camera.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 10;

        GameObject god = new GameObject("God");
        god.AddComponent<GameSdksManager>();
        god.AddComponent<Function.PurchaseManager>();
        god.AddComponent<God>();

        Object.Instantiate(Resources.Load("UI")).name = "UI";
        Object.Instantiate(Resources.Load("Background")).name = "Background";
    }
}
