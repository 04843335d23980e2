/*
 * Helpers the scene builders import statically. Each makes named GameObjects, optionally under a
 * parent and hidden, and returns them so calls nest. Place sets the world position on the y = 0
 * plane. Models makes a group, hidden unless active is true, with count hidden children named by
 * suffixing an index: Models("Stars", 4, p) gives Stars0..Stars3. Button with selectable set to
 * true also adds an Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static GameObject Place(GameObject go, float x, float z)
    {
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    public static GameObject Models(string name, int count, GameObject parent = null, bool active = false)
    {
        var models = Make(name, parent, active);
        for (int i = 0; i < count; i++) Make(name + i, models, false);
        return models;
    }

    public static Text Label(string name, GameObject parent = null, string text = "", bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static GameObject Button(string name, GameObject parent = null, bool selectable = false)
    {
        var button = Make(name, parent);
        button.AddComponent<Button>();
        if (selectable) button.AddComponent<Animator>();
        return button;
    }

    public static Sprite[] Sprites(params string[] names)
    {
        var sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++) sprites[i] = new Sprite { name = names[i] };
        return sprites;
    }
}
