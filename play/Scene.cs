using UnityEngine;

// The game's scenes by build index, as the editor's build settings list them.
public static class Scene
{
    public static void Register(bool sample = false)
    {
        Application.RegisterScene(0, () => {
            if (sample) {
                SampleScene.Build();
            } else {
                GuiScene.Build(RaceScene.Build());
            }
        });
        // The garage: the files hold no garage code, so it is empty.
        Application.RegisterScene(1, () => { });
        Application.RegisterScene(2, () => ShopScene.Build());
    }
}
