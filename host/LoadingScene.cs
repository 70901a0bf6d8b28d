// The loading scene (engine scenes are not shipped): LoadingSceneManager with its progress bar,
// percent and time labels on a panel that it hides when "Main" has loaded. A Timmerfunc starts the
// loading by itself half a second after the scene starts.
using UnityEngine;
using static SceneKit;

public static class LoadingScene
{
    const string L = "Loading";

    public static void Build()
    {
        GameObject root = Obj(L, false);
        LoadingSceneManager loading = Add<LoadingSceneManager>(L);
        loading.asdf = Obj(L + "/Panel");
        loading.bar = Sprite2D(L + "/Panel/Bar");
        loading.textScript = Label(L + "/Panel/Percent");
        loading.time = Label(L + "/Panel/Time");
        Timmerfunc start = Add<Timmerfunc>(L);
        start.waitTime = 0.5f;
        start.Component.Add(Call(loading, "ASDFASDF"));
        root.SetActive(true);
    }
}
