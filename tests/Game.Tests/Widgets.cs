// The host's part shared by the tests that build scene objects and prefabs: a named child object under a parent, a
// child carrying one component (for Transform, the child's own), a sprite, a number of digit sprites.
using UnityEngine;

static class Widgets
{
    public static GameObject Obj(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = Obj(parent, name);
        // Every new object already has a Transform, so asking for Transform returns that one
        // instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
    {
        UISprite sprite = Child<UISprite>(parent, name);
        sprite.spriteName = spriteName;
        return sprite;
    }

    // a number laid out by UINum from its first digit sprite
    public static UINum Num(GameObject parent, string name, string digit = "n0")
    {
        GameObject go = Obj(parent, name);
        // Create the digit sprite before adding UINum, because Awake runs inside AddComponent on
        // an active object.
        Sprite(go, "n", digit);
        return go.AddComponent<UINum>();
    }
}
